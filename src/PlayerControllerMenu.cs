/*
 * Moves the player object with WASD along the camera's view and saves screenshots on F. On a
 * double click or the controller's app button, it publishes the object the camera observes in the
 * static clickedObject, if that object's tag is interactive and it lies within reach.
 */
using System;
using UnityEngine;

public class PlayerControllerMenu : MonoBehaviour
{
    public static GameObject player = null;
    public static GameObject clickedObject;
    private ClickManager cm;
    // Use this for initialization
    void Start()
    {
        player = gameObject;
        cm = new ClickManager();
    }

    // Update is called once per frame
    void Update()
    {
        // Cleared every frame, so other scripts see a selection only during the frame of the
        // click.
        clickedObject = null;
        if ((Input.GetMouseButtonDown(0) && cm.DoubleClick()) || GvrController.AppButtonDown)
        {
            if (interactingObj(CameraControllerMenu.observedObject) && distanceOk(CameraControllerMenu.observedObject))
            {
                clickedObject = CameraControllerMenu.observedObject;
            }
        }
    }

    public virtual void FixedUpdate()
    {
        if (Input.GetKey("w"))
        {
            // In FixedUpdate, Time.deltaTime is the fixed step; the camera's full forward vector
            // is used, so looking up or down also moves the player vertically.
            transform.position += Camera.main.transform.forward * Consts.playerSpeedExternal * Time.deltaTime;
        }
        if (Input.GetKey("s"))
        {
            transform.position -= Camera.main.transform.forward * Consts.playerSpeedExternal * Time.deltaTime;
        }
        if (Input.GetKey("a"))
        {
            transform.position -= Camera.main.transform.right * Consts.playerSpeedExternal * Time.deltaTime;
        }
        if (Input.GetKey("d"))
        {
            transform.position += Camera.main.transform.right * Consts.playerSpeedExternal * Time.deltaTime;
        }
    }

    void LateUpdate()
    {
        if (Input.GetKey("f"))
        {
            // GetKey repeats while held, giving one capture per frame at four times the screen
            // resolution; captures within the same second share a name.
            Application.CaptureScreenshot("Photos/Screenshot_" + DateTime.Now.Year + "_" + DateTime.Now.DayOfYear + "_" + DateTime.Now.Hour + "_" + DateTime.Now.Minute + "_" + DateTime.Now.Second + ".png", 4);
        }
    }

    bool interactingObj(GameObject obj)
    {
        if (obj == null)
        {
            return false;
        }
        // Consts.interactiveObjects needs at least numObjects entries; only the first numObjects
        // tags are compared.
        for (int i = 0; i < Consts.numObjects; i++)
        {
            if (obj.tag == Consts.interactiveObjects[i])
            {
                return true;
            }
        }
        return false;
    }

    bool distanceOk(GameObject obj)
    {
        // An axis-aligned box with strict bounds per axis, not a sphere, so reach along a diagonal
        // exceeds objInteractMaxDist. obj is never null here because interactingObj rejects null
        // first.
        if (transform.position.x < obj.transform.position.x + Consts.objInteractMaxDist && transform.position.x > obj.transform.position.x - Consts.objInteractMaxDist &&
            transform.position.y < obj.transform.position.y + Consts.objInteractMaxDist && transform.position.y > obj.transform.position.y - Consts.objInteractMaxDist &&
            transform.position.z < obj.transform.position.z + Consts.objInteractMaxDist && transform.position.z > obj.transform.position.z - Consts.objInteractMaxDist)
        {
            return true;
        }
        return false;
    }
}
