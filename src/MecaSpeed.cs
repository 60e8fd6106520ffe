using UnityEngine;

public class MecaSpeed : MonoBehaviour
{

    public Animator anime;
    public string go;
    public AudioSource son;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (ETCInput.GetButtonDown("ball"))
        {
            // Restarts the named state and its sound on every press.
            anime.Play("Base Layer." + go);
            if (son != null)
            {
                son.Play();
            }
        }
    }
}
