/*
 * Data asset holding a title, an icon with a width cap, and sections of heading, text and link.
 */
using System;
using UnityEngine;

public class Readme : ScriptableObject
{
	public Texture2D icon;
	public string title;
	public string titlesub;
	public Section[] sections;
	public bool loadedLayout;

	[Serializable]
	public class Section
	{
		public string heading;
		public string text;

		public string linkText;
		public string url;
	}

	public float iconMaxWidth = 128f;
}
