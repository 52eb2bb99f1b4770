/*
 * Checkpoint trigger: a player entering raises PlayerPrefs SavePoint to this id when the stored
 * value is lower. On scene start, the save point whose id equals SavePoint runs GameManager's
 * MissionSuccess coroutine and moves the player onto itself or onto its spawnPoint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using CoverShooter;
using System.Runtime.Serialization.Formatters.Binary;

public class SavePoint : MonoBehaviour
{
    public int id;
    public Transform spawnPoint;

    bool triggered;

    private void OnTriggerEnter(Collider other)
    {
        // Set only after a player entry, so later entries do nothing.
        if (triggered)
            return;

        if (other.transform.root.CompareTag("Player"))
        {
            // SavePoint is never lowered here: with SavePoint 3, entering id 2 leaves it at 3.
            if (PlayerPrefs.GetInt("SavePoint", 0) < id)
            {
                PlayerPrefs.SetInt("SavePoint", id);
            }
            triggered = true;
        }
    }

    IEnumerator Start()
    {
        // Waiting for the end of the first frame lets other objects' Awake and Start run first.
        yield return new WaitForEndOfFrame();

        //Sets player on this save point if it was current

        if (PlayerPrefs.GetInt("SavePoint", 0) == id)
        {
            StartCoroutine(GameManager.instance.MissionSuccess(-1, 6f));
            var obj = GameObject.FindGameObjectWithTag("Player");
            if (!spawnPoint)
            {
                obj.transform.position = transform.position;
                obj.transform.rotation = transform.rotation;
                // Only this fallback path resets the camera input angle, keeping this point's yaw
                // and roll with zero pitch.
                FindObjectOfType<ThirdPersonInput>().initAngle = Quaternion.Euler(0, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z);
            }
            else
            {
                obj.transform.position = spawnPoint.position;
                obj.transform.rotation = spawnPoint.rotation;
            }
            
        }
    }
    
}
