using UnityEngine;

public class ScrollUV : MonoBehaviour
{

    // Update is called once per frame
    void Update()
    {
      Material mat = GetComponent<MeshRenderer>().material;
      Vector2 offset = mat.mainTextureOffset;

      // Adds a tenth of a texture width per second, so one full repeat scrolls past every 10
      // seconds.
      offset.x += Time.deltaTime/10f;

      mat.mainTextureOffset = offset;
    }
}
