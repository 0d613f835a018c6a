/*
 * Animates a blink by toggling two eye objects, then schedules the next blink after a random
 * delay, so blinking repeats on its own.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerBlinking : MonoBehaviour
{
    [SerializeField] GameObject EyeClosed;
    [SerializeField] GameObject EyeHalfClosed;
    void Start()
    {
        Invoke("Blinking", Random.Range(1f, 4f));
    }

    void Blinking()
    {
        StartCoroutine(Blink());
    }

    /// <summary>
    /// The eyes go open, half-closed, closed, open, 0.05 s apart, so a blink lasts about 0.15 s and
    /// the next follows 1 to 4 s later.
    /// </summary>
    IEnumerator Blink()
    {
       
        EyeClosed.SetActive(false);
        EyeHalfClosed.SetActive(false);
        yield return new WaitForSeconds(0.05f);
        EyeClosed.SetActive(false);
        EyeHalfClosed.SetActive(true);
        yield return new WaitForSeconds(0.05f);
        EyeClosed.SetActive(true);
        EyeHalfClosed.SetActive(false);
        yield return new WaitForSeconds(0.05f);
        EyeClosed.SetActive(false);
        EyeHalfClosed.SetActive(false);

        Invoke("Blinking", Random.Range(1f, 4f));
    }
}
