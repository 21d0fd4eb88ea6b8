/*
 * Tracks each player's cooldown, curse and alive flags. OnCooldown and OnCooldownV set the
 * cooldown flag and start a coroutine that clears it after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerBehaviour : MonoBehaviour {
    public float    cooldownTime;
    public bool     cooldown;

    public bool     isCursed;
    public bool     isAlive = true;
    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {
      
    }

    public bool CooldownState() {
        return cooldown;
    }
    public void OnCooldown() {
        cooldown = true;
        // Each call starts its own coroutine, so with overlapping calls the first wait to end
        // clears the flag early.
        StartCoroutine(OffCoolDown(cooldownTime));

    }

    public void OnCooldownV(float time) {
        cooldown = true;
        StartCoroutine(OffCoolDown(time));
    }

    IEnumerator OffCoolDown(float time) {
        // WaitForSeconds counts scaled time, so while Time.timeScale is 0 the flag stays set.
        yield return new WaitForSeconds(time);
        cooldown = false;
    }

}
