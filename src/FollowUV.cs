/*
 * Each frame, offsets the material's texture by the object's position divided by its scale and
 * parralax.
 */
using UnityEngine;

public class FollowUV : MonoBehaviour
{
    public float parralax = 2f;

    // Update is called once per frame
    void Update()
    {
      Material mat = GetComponent<MeshRenderer>().material;
      Vector2 offset = mat.mainTextureOffset;

      offset.y = transform.position.y / transform.localScale.y / parralax;

      // For example x 4, scale 2 and parralax 2 give an x offset of 1.
      offset.x = transform.position.x / transform.localScale.x / parralax;

      mat.mainTextureOffset = offset;
    }
}
