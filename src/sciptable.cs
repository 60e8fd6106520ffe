/*
 * Holds one attack's settings as a data asset: animation clip and speed, effect and sound, timer,
 * damage multiplier, direction, boost and curve, with no behaviour of its own.
 */
using UnityEngine;

public class sciptable : ScriptableObject
{

    public AnimationClip animation;

    public string _name = "Normal";

    public float speedAnimation = 1f;

    public float flichValue = 0f;

    public bool speedTuning = false;

    public GameObject attackFX;

    public float attackTimer = 0.5f;
    public AudioClip soundFX;

    public float multipleDamage = 1f;
    public Basic_anim.Direction_vector direct;

    public float boost;
    public bool ready;

    public GameObject shoot;

    public AnimationCurve curve;
}
