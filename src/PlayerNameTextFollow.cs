/*
 * Keeps a name label over a target by projecting the target's position to the viewport each fixed
 * step. It hides the label behind the camera and fades and shrinks it with distance. The label
 * turns coloured while the target player is the one EventManager marks. SetTarget assigns the
 * target and runs one update at once. The label destroys itself once its target is gone.
 */
using UnityEngine;

public class PlayerNameTextFollow : MonoBehaviour {
    public Transform target;
    public Vector3 offset = Vector3.zero;
    public Vector3 pixelOffset = Vector3.zero;
    public float textSize = 30;
    Camera mainCam;
    UILabel label;
    PhotonPlayer targetPlayer;
    bool isYellow = false;
    // Use this for initialization
    void Awake()
    {
        mainCam = Camera.main;
        label = GetComponent<UILabel>();
    }

    bool skip = true;
    void FixedUpdate()
    {
        if (target == null)
        {
            // A destroyed target compares equal to null in Unity, so the label removes itself with
            // its target.
            Destroy(gameObject);
            return;
        }

        // On mobile this alternates, so the work runs on every second fixed step.
        if (GameUtils.IsMobile() && skip)
        {
            skip = !skip;
            return;
        }
        skip = true;

        // The text is rewritten only when the marked state changes; the prefix is a colour tag put
        // before the player name.
        if (!isYellow && targetPlayer == EventManager.SP.markPlayerAsYellow)
        {
            label.text = "[ff4500]" + targetPlayer.name;
            isYellow = true;
        }
        else if (isYellow && EventManager.SP.markPlayerAsYellow != targetPlayer)
        {
            label.text = targetPlayer.name;
            isYellow = false;
        }

        Vector3 targetPosition = target.position + mainCam.transform.TransformDirection(offset);
        Vector3 viewportPos = mainCam.WorldToViewportPoint(targetPosition);

        // A negative z means the point is behind the camera, so the label is hidden there.
        if (viewportPos.z < 0.0f)
        {
            label.enabled = false;
        }
        else
        {
            label.enabled = true;
        }

        // Viewport coordinates run 0..1 and are scaled to the GUI size, so 0.5 lands mid-screen.
        Vector3 gPos = new Vector3(viewportPos.x * GUIUtils.GetGUIWidth(), (viewportPos.y * GUIUtils.GUIHeight), 0f);
        transform.localPosition = gPos + pixelOffset;

        Vector3 dir = mainCam.transform.position - targetPosition;

        // Alpha is 1 at 25 units or closer and 0 at 750 or farther. At 387.5 units both alpha and
        // the lerp factor are 0.5, giving a scale of 0.55 × 30 = 16.5.
        label.alpha = Mathf.InverseLerp(750, 25, dir.magnitude);
        transform.localScale = Vector3.one * textSize * Mathf.Lerp(0.1f, 1.0f, Mathf.InverseLerp(750, 25, dir.magnitude));
    }

    public void SetTarget(Transform newtransform, PhotonPlayer player)
    {
        target = newtransform;
        targetPlayer = player;
        FixedUpdate();
    }
}
