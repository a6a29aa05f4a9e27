/*
 * Draws temporary bars along the first touch's path. A new touch sets a start point. While the
 * touch moves or rests, a point whose direction from the start is over 40 degrees off the positive
 * x axis spawns a bar from the start to that point. Each spawn starts a coroutine that, 0.3 s
 * later, moves the start to where the touch then is. Every bar is destroyed after 2 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CurlingIceMaker : MonoBehaviour
{
    public GameObject rectanglePrefab; // 矩形的prefab
    private Vector2 startPoint;
    private Vector2 endPoint;
    private GameObject currentRectangle;

    void Update()
    {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    startPoint = Camera.main.ScreenToWorldPoint(touch.position);
                    break;
                case TouchPhase.Moved:
                case TouchPhase.Stationary:
                    Vector2 currentPoint = Camera.main.ScreenToWorldPoint(touch.position);
                    // Vector2.Angle gives 0 to 180 degrees. A point straight up (90) or to the
                    // left (180) passes, while one slightly right of the start (under 40) does
                    // not. Until the start moves, every passing frame spawns another bar.
                    if (Vector2.Angle(currentPoint - startPoint, Vector2.right) > 40f)
                    {
                        endPoint = currentPoint;
                        SpawnRectangle();
                        StartCoroutine(SetNewStartPoint());
                    }
                    break;
                default:
                    break;
            }
        }
    }

    IEnumerator SetNewStartPoint()
    {
        yield return new WaitForSeconds(0.3f); // 等待一段时间
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            startPoint = Camera.main.ScreenToWorldPoint(touch.position);
        }
    }

    void SpawnRectangle()
    {
        currentRectangle = Instantiate(rectanglePrefab, (startPoint + endPoint) / 2, Quaternion.identity);
        currentRectangle.transform.localScale = new Vector2((endPoint - startPoint).magnitude, 1f); // 設置長度
        currentRectangle.transform.rotation = Quaternion.FromToRotation(Vector2.right, endPoint - startPoint);

        // 设置物件存活时间
        Destroy(currentRectangle, 2f); // 2秒後销毁
    }
}
