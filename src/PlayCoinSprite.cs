/*
 * Fades a coin sprite in, then out, while turning it to face the main camera, and deactivates the
 * object once it is fully transparent.
 */
using UnityEngine;

	public class PlayCoinSprite: MonoBehaviour {
		
		public SpriteRenderer spriteRender;

		bool fadeIn;
		bool fadeOut;
		
		Color sprColor;
		
		Camera cam;
		
		// Use this for initialization
		void Start () {
			sprColor = Color.white;
			sprColor.a = 0;
			cam = Camera.main;
			
			fadeIn = true;
		}
		
		// Update is called once per frame
		void Update () {
			transform.LookAt(cam.transform.position);
			
			if(fadeIn) {
				// Alpha changes by the frame time, so each fade takes about one second.
				sprColor.a += Time.deltaTime;
				
				if(sprColor.a >= 1) {
					fadeOut = true;
					fadeIn = false;
				}

			} else if(fadeOut) {
				sprColor.a -= Time.deltaTime;
				
				if(sprColor.a <= 0) {
					gameObject.SetActive(false);

					fadeOut = false;
				}
			}
			
			spriteRender.color = sprColor;
		}
	}
