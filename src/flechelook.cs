/*
 * Turns a UI arrow toward easy.me.objend as seen from easy.me.iam, and hides the image while
 * either one is missing.
 */
using UnityEngine;
using UnityEngine.UI;

public class flechelook : MonoBehaviour
{
    public RectTransform rec;
    public Image img;
    // Use this for initialization
    void Start()
    {
        rec = gameObject.GetComponent<RectTransform>();
        img = gameObject.GetComponent<Image>();
    }
    void LateUpdate()
    {
        if (easy.me.objend && easy.me.iam)
        {
            Vector3 euler = rec.eulerAngles;
            Vector3 dir = easy.me.objend.transform.position;
            Vector3 targetDir = easy.me.iam.transform.InverseTransformPoint(dir);
            // Local x and z give the yaw from iam's forward: 0 straight ahead and positive to the
            // right. For example, a local point (1, 0, 0) gives 90, so z becomes -90, a clockwise
            // turn on screen.
            float angle = Mathf.Atan2(targetDir.x, targetDir.z) * Mathf.Rad2Deg;
            euler.z = -angle;
            rec.eulerAngles = euler;
            img.enabled = true;
        }
        else {
            img.enabled = false;
        }
    }
}
