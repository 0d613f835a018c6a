/*
 * Acts as an enemy's punch hitbox. The sphere collider is on only while animator layer 0 plays
 * "Cross Punch", and a player collision during that window deals the enemy's damage, with a sound
 * and a hit animation.
 */
using UnityEngine;

public class AttackController : MonoBehaviour
{
    [SerializeField] private EnemyAI enemy;
    [SerializeField] private Animator animator;

    private void Update()
    {
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("Cross Punch"))
        {
            GetComponent<SphereCollider>().enabled = true;
        }
        else
        {
            GetComponent<SphereCollider>().enabled = false;
        }
    }
    private void OnCollisionEnter(Collision collision)
    {
        // Contacts while the enemy's attack range is clear deal nothing, even with the collider
        // on.
        if (!enemy.playerInAttackRange)
        {
            return;
        }

        if(collision.gameObject.CompareTag(GlobalConfig.Tag.Player))
        {
            AudioManager.Instance.PlaySFX(GlobalConfig.SFX.player_hit);
            GameManager.Instance.Player.GetComponent<Animator>().SetTrigger("hit");
            collision.gameObject.GetComponent<PlayerCombat>().TakeDamage(enemy.damage);
            Debug.Log("Collision Detected on Player " + collision.gameObject.name);
        }    
    }
}
