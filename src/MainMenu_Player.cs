/*
 * Plays idle animations on the menu character. An endless coroutine sets the Animator integer
 * "anim" to 0, waits, picks 0 or 1, waits again and starts itself over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenu_Player : MonoBehaviour {

    private Animator anim;

	void Start () {
        anim = GetComponent<Animator>();
        StartCoroutine(ChangeAnimationState());

    }

    private IEnumerator ChangeAnimationState()
    {
        anim.SetInteger("anim", 0);
        // The int overload of Random.Range excludes its maximum, so each wait is 3, 4 or 5
        // seconds.
        yield return new WaitForSeconds(Random.Range(3, 6));

        anim.SetInteger("anim", Random.Range(0, 2));

       
        yield return new WaitForSeconds(Random.Range(3, 6));

        // A fresh coroutine starts as this one finishes, so only one is running at a time.
        StartCoroutine(ChangeAnimationState());
      

    }
}
