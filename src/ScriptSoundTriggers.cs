/*
 * When an object tagged "Player" enters this trigger, three ambient sound objects are switched on
 * if this trigger is named TriggerSoundValley and switched off for any other trigger running this
 * script.
 */
using UnityEngine;

public class ScriptSoundTriggers : MonoBehaviour 
{
    public GameObject soundWaterFall1;
    public GameObject soundWaterFall2;
    public GameObject soundBirdFlap;

    string tagShip = "Player";
    string triggerValley = "TriggerSoundValley";

    void OnTriggerEnter(Collider col)
    {
        if(col.tag == tagShip)
        {
            if(gameObject.name == triggerValley)
            {
                soundWaterFall1.SetActive(true);
                soundWaterFall2.SetActive(true);
                soundBirdFlap.SetActive(true);
            }
            else
            {
                soundWaterFall1.SetActive(false);
                soundWaterFall2.SetActive(false);
                soundBirdFlap.SetActive(false);
            }
        }
    }
}
