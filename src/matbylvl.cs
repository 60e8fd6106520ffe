using UnityEngine;

public class matbylvl : MonoBehaviour
{
    public Material[] mat;
    public bool bylvl;
    public int plus;
    public int onmat = 0;
	// Use this for initialization
	void Start ()
    {
        if (bylvl == true)
        {
            // The modulo wraps levels past the array. For example, level 7 plus 1 with 3 materials
            // gives index 2.
            gameObject.GetComponent<Renderer>().material = mat[(GameManager.me.inlevel + plus) % mat.Length];
        }
        else
        {
            gameObject.GetComponent<Renderer>().material = mat[UnityEngine.Random.Range(0, mat.Length)];
        }
	}

    public static void ShuffleArray<T>(T[] arr)
    {
        for (int i = arr.Length - 1; i > 0; i--)
        {
            // r runs from 0 to i, so an element may also stay where it is.
            int r = UnityEngine.Random.Range(0, i + 1);
            T tmp = arr[i];
            arr[i] = arr[r];
            arr[r] = tmp;
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}



}
