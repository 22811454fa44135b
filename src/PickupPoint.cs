/*
 * Drop-off zone for the tractor run. When the player enters the trigger, the game freezes; after
 * waits measured in real time, the zone hands over to its next point, moves the tractor to the
 * next start pose and resumes play. OnTriggerEnter starts DisableObjects, which raises the
 * blackout and starts two timed coroutines: one does the swap and restarts time, the other resets
 * the fade camera. Cargo pieces call countDroppedObjects to keep the on-screen remaining count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PickupPoint : MonoBehaviour
{
    public GameObject firsttrector;
    public GameObject nextractor2;
    public GameObject nextPoint;
    public GameObject currentPoint;
    public GameObject DirectionalArrow;
    public GameObject fadeCamera;
    public GameObject loadedObjects;
    public GameObject objectsToUnload;
    public bool isTriggered;
    public int totalObjects;
    public int objectsDropped;
    public Text total;
    public Text contained;
    public bool unloadObjects;
    public GameObject BlackOut;
    public GameObject sidewals;

    // Use this for initialization
    public void Start()
    {

    }
    public void update()
    {
 
    }
    void OnTriggerEnter(Collider other)
    {
 
        if (other.gameObject.tag == "Player")
        {
            isTriggered = true;
            // Time stops here, so every wait below counts Time.realtimeSinceStartup; scaled time
            // would not advance.
            Time.timeScale = 0;
            StartCoroutine(DisableObjects(1f));

		}

    }

    public void starttime()
    {
        Time.timeScale = 1;
    }
    void EnableFadeCamera()
    {
        BlackOut.SetActive(true);
        StartCoroutine(ObjectsToloadAndUnLoad(3f));
    }
    /// <summary>
    /// Called when a cargo piece hits the terrain; the display then shows totalObjects minus
    /// objectsDropped, e.g. 10 and 3 give "7".
    /// </summary>
    public void countDroppedObjects()
    {
        objectsDropped++;
        updateObjectsCounter();
    }
    public void updateObjectsCounter()
    {
        contained.text = (totalObjects - objectsDropped).ToString();
    }
    void ObjectsToloadAndUnLoad()
    {
        objectsToUnload.SetActive(false);
        loadedObjects.SetActive(true);
    }
    void Kinematic()
    {
        RCCCarControllerV2.instance.rigid.isKinematic = true;
    }
    void FalseKinematic()
    {
        RCCCarControllerV2.instance.rigid.isKinematic = false;
    }

    /// <summary>
    /// Runs once, since the loop breaks after one pass. Clearing isTriggered first means a
    /// coroutine started by another entry before this wait ends finds the flag cleared and does
    /// nothing.
    /// </summary>
    IEnumerator DisableObjects(float delay)
    {
        while (true)
        {

            float pauseEndTime = Time.realtimeSinceStartup + delay;
            while (Time.realtimeSinceStartup < pauseEndTime)
            {
                yield return 0;
            }

            if (isTriggered)
            {
                isTriggered = false;
                EnableFadeCamera();
                StartCoroutine(DisableFadeCamera(6f));
            }
            break;
        }
    }
    /// <summary>
    /// Resets the fade camera's alpha and fade direction and hides it 6 real seconds after the
    /// blackout, which is after play has resumed.
    /// </summary>
    IEnumerator DisableFadeCamera(float delay)
    {
        while (true)
        {

            float pauseEndTime = Time.realtimeSinceStartup + delay;
            while (Time.realtimeSinceStartup < pauseEndTime)
            {
                yield return 0;
            }
            fadeCamera.GetComponent<FadeOutCamera>().alpha = 0;
            fadeCamera.GetComponent<FadeOutCamera>().fadeDir = -1;
            fadeCamera.SetActive(false);
            break;
        }
    }
    /// <summary>
    /// Fires 3 real seconds after the blackout, 4 after the trigger. It shows the next point before
    /// calling ArrowLookAt.updateTarget, hides this point, swaps the cargo sets and copies the
    /// nextractor2 pose onto firsttrector, then restores time and lifts the blackout.
    /// </summary>
    IEnumerator ObjectsToloadAndUnLoad(float delay)
    {
        while (true)
        {
            float pauseEndTime = Time.realtimeSinceStartup + delay;
            while (Time.realtimeSinceStartup < pauseEndTime)
            {
                yield return 0;
            }
            nextPoint.SetActive(true);
            DirectionalArrow.GetComponent<ArrowLookAt>().updateTarget();
            currentPoint.gameObject.SetActive(false);
            objectsToUnload.SetActive(false);
            loadedObjects.SetActive(true);
            print("phnch gya ");
            sidewals.SetActive(true);
            firsttrector.transform.position = nextractor2.transform.position;
            firsttrector.transform.rotation = nextractor2.transform.rotation;
            Time.timeScale = 1;
            print("done");
            BlackOut.SetActive(false);
            break;
        }
    }

}
