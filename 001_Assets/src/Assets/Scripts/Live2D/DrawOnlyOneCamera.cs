/*
 * After this camera renders, finds the Live2D canvas proxy by name once and renders it.
 */
using UnityEngine;

public class DrawOnlyOneCamera : MonoBehaviour {

	private LAppModelProxy model;

	void OnPostRender() {	
		if (!model) {
			model = GameObject.Find("Live2D_Canvas(Clone)").GetComponent<LAppModelProxy>();
		}

		if (model) {
			model.RenderMainCameraOnly();	
		}
	}
}
