using UnityEngine;

/// <summary>
/// A row of icons (the life display): change(n) shows the first n and hides the rest.
/// </summary>
public class GroupUi : MonoBehaviour {
	public GameObject[] icons;

	public void change(int n){
		for (int i = 0; i < icons.Length; i++)
			icons[i].SetActive(i < n);
	}
}
