/*
 * Runs on the player's vehicle and turns its physics contacts into level progress or failure.
 * Trigger hits on guide markers, children of destinationGuide_Parent, step currentIndex forward
 * and reveal later markers until the final spot's collider is turned on. Staying inside the final
 * spot fills the parking bar, and a full bar asks Gameplay_Script_Handler for the completion
 * dialogue. Fail-trigger hits drain the health bar, and a fourth such hit, a character hit or
 * entering a fail trigger asks it, after a delay, for the fail dialogue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Desitnation_Marker : MonoBehaviour
{
    public GameObject destinationGuide_Parent;
    public GameObject finalParkingSpot;
    public GameObject handBrakeApply;
    public int totalMarkers;
    public int currentIndex;
    public Gameplay_Script_Handler  gsh;
    public Image Parking_filler_bg, parking_front;
    public Image HeatthBarfront;
    public GameObject PreLevelFailDialogue;
    public Image CountDownTime;
    public bool isCountDown = false;
    public bool isWatchVideoClicked;
    public bool isParked;
    public int hitCount = 0;
    void Awake()
    {
        // Counts the guide markers once. The step logic in OnTriggerEnter compares currentIndex
        // against this count minus one.
        totalMarkers = destinationGuide_Parent.transform.childCount;
        gsh =  GameObject.Find("Gameplay_Script").GetComponent<Gameplay_Script_Handler>();
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (isCountDown)
        {
            // Fills at 0.2 per second, so an empty image fills in about 5 seconds while
            // isCountDown stays true.
            CountDownTime.fillAmount += 0.2f * Time.deltaTime;
            
        }
    }

    private void OnCollisionEnter(Collision coll)
    {
        if(coll.collider.tag == "Level Fail Trigger")
        {
            // Each solid hit removes a quarter of the health bar. Hits 1 to 3 leave 0.75, 0.5 and
            // 0.25, and the fourth reaches 0 and starts the fail sequence.
            hitCount++;
            HeatthBarfront.fillAmount -= 0.25f;
            if (hitCount == 4)
            {
                gsh.hide_all_game_play_buttons();
                gsh.cameraStopFollowing_Car();
                StartCoroutine(delayed_levelFail());
            }
        }
        else if(coll.collider.tag == "Character Hit Trigger")
        {
            // A character hit empties the health bar and fails the level at once, whatever
            // hitCount is.
            HeatthBarfront.fillAmount = 0;
            gsh.hide_all_game_play_buttons();
            gsh.cameraStopFollowing_Car();
            StartCoroutine(delayed_levelFail());
        }
    }
    private void OnTriggerEnter(Collider col)
    {
        if (col.transform.name.Contains("Destination Guide"))
        {
            GameObject.Find("Ding Sound").GetComponent<AudioSource>().Play();
            // Hides the marker just reached so it cannot be counted a second time.
            col.transform.gameObject.SetActive(false);
            currentIndex++;
            // With 5 markers, reaching marker 2 sets currentIndex to 3. Since 3 < 4, marker 3
            // becomes the active target and marker 4 is shown as a preview with its collider off.
            // The next hit makes 4 == 4, which takes the final branch.
            if (currentIndex < totalMarkers - 1)
            {
                destinationGuide_Parent.transform.GetChild(currentIndex).gameObject.SetActive(true);
                destinationGuide_Parent.transform.GetChild(currentIndex).GetComponent<BoxCollider>().enabled = true;
                destinationGuide_Parent.transform.GetChild(currentIndex + 1).gameObject.SetActive(true);
                // The preview marker's collider stays off so the car cannot skip ahead by driving
                // through it.
                destinationGuide_Parent.transform.GetChild(currentIndex + 1).GetComponent<BoxCollider>().enabled = false;
            }
            else if(currentIndex == totalMarkers - 1)
            {
                destinationGuide_Parent.transform.GetChild(currentIndex).gameObject.SetActive(true);
                // The final parking spot can only be triggered once the last guide marker has been
                // reached.
                GameObject.Find("Destination Final").GetComponent<BoxCollider>().enabled = true;
            }
        }
        if (col.transform.name.Contains("Destination Final"))
        {
        }
        if (col.transform.name.Contains("Level Fail Trigger"))
        {
            // Clears the handler's isCarPos flag, which Ok_dailoug_pressed sets when play begins.
            gsh.isCarPos = false;
            gsh.hide_all_game_play_buttons();
            gsh.cameraStopFollowing_Car();
            StartCoroutine(delayed_levelFail());
        }
        if (col.gameObject.tag == "Destination Final")
        {
            // On entering the final spot, shows the background and resets the fill. OnTriggerStay
            // then makes the front visible and starts filling.
            Parking_filler_bg.enabled = true;
            parking_front.fillAmount = 0;
            parking_front.enabled = false;
        }
    }

    public void OnTriggerStay(Collider coll)
    {
        if (coll.gameObject.tag == "Destination Final")
        {
            Parking_filler_bg.enabled = true;
            parking_front.enabled = true;
            if (parking_front.fillAmount < 1)
            {
                // Fills at 0.4 per second, so the car must stay inside for about 2.5 seconds of
                // game time.
                parking_front.fillAmount += 0.4f * Time.deltaTime;
            }
            // isParked guards the completion coroutine so it is started once, even though this
            // runs on every physics step while the car stays inside.
            if (parking_front.fillAmount == 1 && !isParked)
            {
                isParked = true;
                gsh.hide_all_game_play_buttons();
                StartCoroutine(delayed_levelComplete());
            }
            
        }
    }

    private void OnTriggerExit(Collider coll)
    {
        if (coll.gameObject.tag == "Destination Final")
        {
            // Leaving the spot resets the fill to 0, so the player has to park again from the
            // start.
            Parking_filler_bg.enabled = false;
            parking_front.fillAmount = 0;
            parking_front.enabled = false;
        }
    }

    IEnumerator delayed_levelComplete()
    {
        yield return new WaitForSeconds(2);
        gsh.level_complete_dailoug();
    }
    IEnumerator delayed_levelFail()
    {
        yield return new WaitForSeconds(3);
        // While isWatchVideoClicked is true, the fail dialogue is not shown after the 3-second
        // wait.
        if(!isWatchVideoClicked)
        {
            gsh.level_fail_dailoug();
        }
        
    }
}
