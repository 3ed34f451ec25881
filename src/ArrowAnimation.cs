/*
 * Animates an arrow by shifting its texture a third along every second, starting after 0.7
 * seconds.
 */
using UnityEngine;

public class ArrowAnimation : MonoBehaviour {

	public Renderer rend;
	int repeat=0;
	public float scrollSpeed = 0.5f;

	void Start () {
		
		rend = GetComponent<Renderer>();

		InvokeRepeating("Animation", 0.7f, 1.0f);
	}
	
	void Animation () {
		
		repeat++;
		
		float offset = repeat * 0.33333f;
		
		rend.material.SetTextureOffset ("_MainTex", new Vector2(offset,0.33f));
	}
}
