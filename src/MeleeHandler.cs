/*
 * Deals melee damage to an Enemy-tagged object it touches, but only while the player's animator
 * has attackMelee set.
 */
using UnityEngine;

public class MeleeHandler : MonoBehaviour
{
    void OnCollisionEnter(Collision collision)
    {
        if (!GameManager.Instance.Player.GetComponent<Animator>().GetBool("attackMelee"))
            return;

        if (collision.gameObject.CompareTag("Enemy"))
        {
            PlayerData playerData = FindObjectOfType<PlayerData>();

            // Integer Random.Range excludes its maximum; with MaxDamageMultiplier 1 it returns 1,
            // so a hit deals MeleeDamage.
            collision.gameObject.GetComponent<EnemyAI>().TakeHit( playerData.MeleeDamage * Random.Range(1,playerData.MaxDamageMultiplier));
        
            Debug.Log("Collision Detected on Enemy " + collision.gameObject.name);
        }
    }
}
