using System.Collections;
using System.Collections.Generic;
using UnityEngine;


//AttackHandler

public class AttackHandler : MonoBehaviour
{
    /// <summary>
    /// This is set false on a hit and true again by ResetAttack. Nothing in this class starts
    /// ResetAttack.
    /// </summary>
    public bool CanAttackAgain;
    public float AttackTime = 1f;
    private float CurrentAttackTime;

    /**********************************************
    Method Name : HandleAttackEnd
    Description : This function is called as an animation event
    Assumptions : None
    Parameters : None
    Returns : Nothing
    ***********************************************/
    public void HandleAttackEnd()
    {
        // The attack object hides itself when the animation ends, so it is re-enabled for each
        // swing.
        gameObject.SetActive(false);
    }

    /**********************************************
	Method Name : OnCollisionEnter2D
	Description : On collisions with enemies, damage the enemie.
	Assumptions : None
    Parameters : 
        collision - other gameobject
 	Returns : Nothing
	***********************************************/
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Each enemy hit takes a fixed 10 damage. Every object tagged Enemy must have an Enemy
        // component, or this throws.
        if (collision.gameObject.tag == "Enemy")
        {
            collision.gameObject.GetComponent<Enemy>().Damage(10);
            CanAttackAgain = false;
        }
    }

    /**********************************************
	Method Name : ResetAttack
	Description : Initiate the attack and reset the attack to true after the set time. This is to let the player not skew enemy health.
	Assumptions : None
	Parameters : None
 	Returns : Nothing
	***********************************************/
    IEnumerator ResetAttack()
    {
        yield return new WaitForSeconds(AttackTime);
        CanAttackAgain = true;
    }
}
