/*
 * Eases the camera horizontally toward the player, leading by dirOffset in the direction the
 * sprite faces, and keeps the camera's own y and z.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    Vector3 offset = Vector3.zero;
    public float dirOffset = 2f;
    public Transform player { get; set; }


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (player)
        {
            if (!player.GetComponentInChildren<SpriteRenderer>().flipX)
            {
                offset.x = dirOffset;
            }
            else
            {
                offset.x = -dirOffset;
            }
            Vector3 pos = player.position;
            pos.y = transform.position.y;
            pos.z = transform.position.z;
            // Covers 3 × deltaTime of the gap each frame, about 5% at 60 fps.
            transform.position = Vector3.Lerp(transform.position, pos + offset, 3 * Time.deltaTime);
        }
    }
}
