/*
 * Pans and zooms the main camera with the mouse and keeps it inside bounds. Update zooms by the
 * scroll wheel and clamps orthographicSize, then drags the camera against the mouse's offset from
 * where the left button went down, but only while canDragandMoveCam finds no blocking panel. After
 * a drag the position is clamped to bounds derived from the camera size, or to the inspector test
 * bounds, and z is fixed at -10. LateUpdate repeats that clamp after zooms or while settings are
 * open, and cameraIsMoving reports whether the camera moved.
 */
using UnityEngine;

public class CameraDrag : MonoBehaviour {
    public float m_dragSpeed = 30;
    private Vector3 m_dragOrigin;
    private Vector3 prevPos;
    public bool cameraIsMoving = false;
    float xMin;
    float xMax;
    float yMin;
    float yMax;
    public float testMinx;
    public float testMaxx;
    public float testMiny;
    public float testMaxy;
    public bool toggleTestSizes = false;
    public int orthographicSizeMin;
    public int orthographicSizeMax;
    public int mouseScrollSpeed;
    //Setting
    public GameObject GameSetting;
    public GameObject ScoreScreen;
    public GameObject ChatBox;

    bool block;
    // Use this for initialization
    void Start () {
        prevPos = transform.position;
     }
	
	// Update is called once per frame
	void Update () {
        RaycastHit hit;
        // This raycast only logs the name of the clicked object and runs even when dragging is
        // blocked.
        if (Input.GetMouseButtonDown(0))
        {
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100))
            {
                Debug.Log("You selected the " + hit.transform.name); // ensure you picked right object
            }
        }

        if (canDragandMoveCam())
        {
            if (Input.GetAxis("Mouse ScrollWheel") > 0)
            {
                // Scrolling up shrinks the orthographic size, which zooms in, by mouseScrollSpeed
                // on each frame with scroll input.
                Camera.main.orthographicSize -= mouseScrollSpeed;
            }
            else if (Input.GetAxis("Mouse ScrollWheel") < 0)
            {
                Camera.main.orthographicSize += mouseScrollSpeed;
            }
            //restrict the zoom
            Camera.main.orthographicSize = Mathf.Clamp(Camera.main.orthographicSize, orthographicSizeMin, orthographicSizeMax);

            if (Input.GetMouseButtonDown(0))
            {
                // The press frame only records the drag origin, so the camera does not move on
                // that frame.
                m_dragOrigin = Input.mousePosition;
                return;
            }

            if (!Input.GetMouseButton(0))
            {
                // With the button up the drag and the clamp below are skipped.
                cameraIsMoving = false;
                return;
            }
            // The offset is taken from the press point, not the last frame, so holding the mouse
            // still keeps the camera moving. Example: origin x 100 and mouse x 292 on a 1920-pixel
            // screen give viewport x 0.1, so x moves by 0.1 × -30 = -3 units each frame.
            Vector3 pos = Camera.main.ScreenToViewportPoint(Input.mousePosition - m_dragOrigin);
            Vector3 move = new Vector3(pos.x * -m_dragSpeed, pos.y * -m_dragSpeed, 0);
            transform.Translate(move, Space.World);

            //when the camera is moving, deactivate the onclick functions
            if (prevPos != transform.position)
            {
                cameraIsMoving = true;
            }
            else
            {
                cameraIsMoving = false;
            }

            // Bounds shrink as the view widens. Example: orthographicSize 540 gives x in -690..690
            // and y in -270..270.
            xMin = -(1920 - GetComponent<Camera>().orthographicSize) / 2;
            xMax = (1920 - GetComponent<Camera>().orthographicSize) / 2;
            yMin = -(1080 - GetComponent<Camera>().orthographicSize) / 2;
            yMax = (1080 - GetComponent<Camera>().orthographicSize) / 2;

            prevPos = transform.position;

            if (toggleTestSizes)
            {
                // Inspector test bounds replace the computed ones when toggleTestSizes is set.
                transform.position = new Vector3(Mathf.Clamp(transform.position.x, testMinx, testMaxx)   // X
                                                           , Mathf.Clamp(transform.position.y, testMiny, testMaxy) // Y
                                                           , -10f);                                                // Z
            }
            else
            {
                transform.position = new Vector3(Mathf.Clamp(transform.position.x, xMin, xMax)   // X
                                                           , Mathf.Clamp(transform.position.y, yMin, yMax) // Y
                                                           , -10f);                                                // Z

            }
        }
    }
    
    public bool canDragandMoveCam()
    {
        // Dragging and zooming stop while settings, the score screen, the block flag or any of
        // GameManager's three building panels is active.
        if (GameSetting.activeInHierarchy)
            return false;

        if (ScoreScreen.activeInHierarchy)
            return false;

        if (block)
            return false;


        if (GameManager.current.UIPanel_BuildingCom.gameObject.activeInHierarchy)
            return false;
        if (GameManager.current.UIPanel_BuildingInfo.gameObject.activeInHierarchy)
            return false;

        if (GameManager.current.UIPanel_BuildingInfo_DI.gameObject.activeInHierarchy)
            return false;


        return true;
    }
    
    //關閉切換
    public void BlockUI(bool blocking){
        // Lets other scripts switch camera dragging and zooming off and back on.
        block = blocking;
    }


    private void LateUpdate() {
        
        // While settings are open Update skips dragging, and a zoom without a drag skips its clamp,
        // so the clamp is repeated here to keep the camera in bounds.
        if (GameSetting.activeInHierarchy || Input.GetAxis("Mouse ScrollWheel") != 0){
            xMin = -(1920 - GetComponent<Camera>().orthographicSize) / 2;
            xMax = (1920 - GetComponent<Camera>().orthographicSize) / 2;
            yMin = -(1080 - GetComponent<Camera>().orthographicSize) / 2;
            yMax = (1080 - GetComponent<Camera>().orthographicSize) / 2;


            if (toggleTestSizes){
                transform.position = new Vector3(Mathf.Clamp(transform.position.x, testMinx, testMaxx)   // X
                                                       , Mathf.Clamp(transform.position.y, testMiny, testMaxy) // Y
                                                       , -10f);                                                // Z
            }
            else{
                transform.position = new Vector3(Mathf.Clamp(transform.position.x, xMin, xMax)   // X
                                                       , Mathf.Clamp(transform.position.y, yMin, yMax) // Y
                                                       , -10f);                                                // Z

            }
        }
    }
}
