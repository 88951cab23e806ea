/*
 * Plays an intro camera fly-through built from parallel GameConstants tables, then circles the
 * ship until the player taps, and then hands control to the game camera and UI. Start hides the
 * game UI and main camera, freezes the ship's physics and starts two coroutines. CameraMove steps
 * through the moves and then orbits the ship. TouchCheck polls input and launches StartGame once.
 * The shared screenTap flag tells StartGame to fade out and stop CameraMove before it snaps the
 * camera to a fixed start pose.
 */
using UnityEngine;
using System.Collections;

public class ScriptCameraMovement : MonoBehaviour
{
    public GameObject ship;
    public GameObject mainCameraObject;
    public UIPanel panelGameUI;
    public UIPanel panelStartCameraMovement;    
    public UITexture textureBlackLayer;

    /// <summary>
    /// counter indexes the GameConstants camera tables, one entry per move.
    /// </summary>
    CameraParameters objectCameraParams;
    int counter;
    /// <summary>
    /// The move count comes from CAMERA_MOVEMENT_TIME alone, so each of the other four tables needs
    /// at least this many entries or indexing throws.
    /// </summary>
    int cameraMovementCounts = GameConstants.CAMERA_MOVEMENT_TIME.Length;
    bool screenTap;
    void Start()
    {
        mainCameraObject.SetActive(false);
        panelGameUI.gameObject.SetActive(false);
        panelStartCameraMovement.gameObject.SetActive(true);
        textureBlackLayer.gameObject.SetActive(true);
        // The ship stays kinematic, unmoved by physics, during the intro; StartGame releases it.
        ship.rigidbody.isKinematic = true;

        // Filled from entry 0 because counter starts at zero; CameraMove refills this same object
        // before each move.
        objectCameraParams = new CameraParameters
            (
                GameConstants.CAMERA_POSITIONS_START[counter],
                GameConstants.CAMERA_POSITIONS_END[counter],
                GameConstants.CAMERA_ANGLES_START[counter],
                GameConstants.CAMERA_ANGLES_END[counter],
                GameConstants.CAMERA_MOVEMENT_TIME[counter] 
            );
        // Started by name so that StartGame can stop it with StopCoroutine("CameraMove").
        StartCoroutine("CameraMove");
        StartCoroutine("TouchCheck");
    }

    IEnumerator CameraMove()
    {
        while(counter < cameraMovementCounts)
        {
            objectCameraParams.SetParameters
                (
                    GameConstants.CAMERA_POSITIONS_START[counter],
                    GameConstants.CAMERA_POSITIONS_END[counter],
                    GameConstants.CAMERA_ANGLES_START[counter],
                    GameConstants.CAMERA_ANGLES_END[counter],
                    GameConstants.CAMERA_MOVEMENT_TIME[counter]
                );

            float i = 0.0f;
            // rate is the fraction of the move covered per second, e.g. a time of 4 gives 0.25, so
            // i reaches 1 after about 4 seconds; Lerp clamps t, so overshoot on the last frame
            // lands exactly on the end pose.
            float rate = 1.0f / objectCameraParams.time;
            float enableBlackLayout = 0.9f;
            bool blackLayout = false;
            while (i < 1.0f)
            {
                i += Time.deltaTime * rate;
                transform.localPosition = Vector3.Lerp(objectCameraParams.positionStart, objectCameraParams.positionEnd, i);
                transform.localEulerAngles = Vector3.Lerp(objectCameraParams.angleStart, objectCameraParams.angleEnd, i);

                // Past 90% of each move the black layer's alpha tween is played in reverse, and
                // blackLayout keeps this to once per move.
                if (i > enableBlackLayout && !blackLayout)
                {
                    textureBlackLayer.GetComponent<TweenAlpha>().PlayReverse();
                    blackLayout = true;
                }

                yield return null;
            }
            counter++;            
            yield return new WaitForSeconds(.05f);
            // After a short pause the tween plays forward again before the next move begins.
            textureBlackLayer.GetComponent<TweenAlpha>().PlayForward();
        }

        while(true)
        {
            // Once all moves are done it orbits 0.4 degrees per frame about world up, so the speed
            // depends on frame rate.
            transform.RotateAround(ship.transform.position, Vector3.up, 0.4f);
            transform.LookAt(ship.transform);
            yield return null;
        }
    }
    IEnumerator StartGame()
    {
        Vector3 positionCameraStartShip = new Vector3(686, 52.28f, -16);
        Vector3 angleCameraStartShip = new Vector3(0, 270, 0);
        if (screenTap)
        {            
            textureBlackLayer.GetComponent<TweenAlpha>().PlayReverse();
            yield return new WaitForSeconds(.3f);
            // CameraMove is stopped only after the fade so it cannot overwrite the fixed pose set
            // next.
            StopCoroutine("CameraMove");
            transform.localPosition = positionCameraStartShip;
            transform.localEulerAngles = angleCameraStartShip;
            textureBlackLayer.GetComponent<TweenAlpha>().PlayForward();
            yield return new WaitForSeconds(.2f);
        }
        else
        {
            transform.localPosition = positionCameraStartShip;
            transform.localEulerAngles = angleCameraStartShip;
        }
        panelStartCameraMovement.gameObject.SetActive(false);
        panelGameUI.gameObject.SetActive(true);
        ship.GetComponent<AudioSource>().enabled = true;
        yield return new WaitForSeconds(.5f);
        ship.rigidbody.isKinematic = false;
        mainCameraObject.SetActive(true);
        // Deactivating this object also stops TouchCheck and the orbit loop.
        gameObject.SetActive(false);
    }

    IEnumerator TouchCheck()
    {
        // The one-second wait keeps a touch made at scene start from skipping the intro.
        yield return new WaitForSeconds(1.0f);
        while (!screenTap)
        {
            // Any held touch or a left click counts, and setting screenTap ends the loop so
            // StartGame runs only once.
            if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
            {
                screenTap = true;
                StartCoroutine(StartGame());
            }
            yield return null;
        }
    }
}
