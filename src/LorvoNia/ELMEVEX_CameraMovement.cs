/*
 * Moves the camera back and forth forever between its starting position and targePosition, with
 * each leg lasting duration seconds. When the object is selected, the path is drawn as a red
 * gizmo.
 */
using System.Collections;
using UnityEngine;

namespace LorvoNia
{
    public class ELMEVEX_CameraMovement : MonoBehaviour
    {
        [SerializeField]
        Vector3 targePosition;
        Vector3 startPosition;
        [SerializeField]
        float duration = 25f;

        /// <summary>
        /// Start runs as a coroutine, and yielding each nested coroutine waits for one leg to
        /// finish before the next one begins.
        /// </summary>
        private IEnumerator Start()
        {
            startPosition = transform.position;
            while (true)
            {
                yield return StartCoroutine(MoveCamera(startPosition, targePosition));
                yield return StartCoroutine(MoveCamera(targePosition, startPosition));
            }
        }

        private IEnumerator MoveCamera(Vector3 startPoint, Vector3 targetPoint)
        {
            float i = 0;
            // i rises from 0 to 1 over duration seconds; with duration 25 it grows by deltaTime /
            // 25 per frame. The last step can pass 1, which Vector3.Lerp clamps to the end point.
            float rate = 1 / duration;

            while (i < 1)
            {
                i += Time.deltaTime * rate;

                transform.position = Vector3.Lerp(startPoint, targetPoint, i);

                yield return null;
            }
        }

        private void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.red;
            Gizmos.DrawWireSphere(transform.position, 0.3f);
            Gizmos.DrawLine(transform.position, targePosition);
            Gizmos.DrawWireSphere(targePosition, 0.3f);
        }
    }
}
