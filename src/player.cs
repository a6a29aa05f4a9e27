/*
 * Moves the object with the Horizontal and Vertical input axes, and eases the texture tiling of
 * three background renderers toward zoomed or original values picked with the mouse buttons.
 */
using UnityEngine;

public class player : MonoBehaviour
{
    private float speed = 5f;

    [Header("backgroundzoom")]
    public GameObject background1;
    public GameObject background2;
    public GameObject backgroundstar;
    public Vector2 orizoom;
    public Vector2 zoomin;
    public Vector2 orizoompl;
    public Vector2 zoominpl;

    /// <summary>
    /// Tiling for background1 and background2; the pl pair drives backgroundstar on its own.
    /// </summary>
    private Vector2 currentZoom;
    private Vector2 currentZoompl;

    private Vector2 targetZoom;
    private Vector2 targetZoompl;

    // Update is called once per frame
    void Update()
    {
       float horizontal = Input.GetAxis("Horizontal");
       float vertical = Input.GetAxis("Vertical");

       Vector3 movement = new Vector3(horizontal,vertical,0f) * speed;
       transform.Translate(movement * Time.deltaTime);
    }

    /// <summary>
    /// Current and target both start at the original tiling, so nothing eases before a click.
    /// </summary>
    private void Start() {
        currentZoom = orizoom;
        targetZoom = orizoom;
        currentZoompl = orizoompl;
        targetZoompl = orizoompl;
    }

    public void FixedUpdate()
    {
        if (Input.GetMouseButton(0))
        {
            targetZoom = zoomin;
            targetZoompl = zoominpl;
        }
        // Checked after the left button, so holding both keeps the original tiling.
        if (Input.GetMouseButton(1))
        {
            targetZoom = orizoom;
            targetZoompl = orizoompl;
        }

        // Each step closes a fixed fraction of the remaining gap, 2% with a 0.02 step, giving an
        // ease-out.
        currentZoom = Vector2.Lerp(currentZoom, targetZoom, Time.fixedDeltaTime);
        currentZoompl = Vector2.Lerp(currentZoompl, targetZoompl, Time.fixedDeltaTime);

        background1.GetComponent<Renderer>().material.mainTextureScale = currentZoom;
        background2.GetComponent<Renderer>().material.mainTextureScale = currentZoom;
        backgroundstar.GetComponent<Renderer>().material.mainTextureScale = currentZoompl;
    }
}
