/*
 * Applies the configured sorting layer name and order to a renderer on this object at Start, or on
 * demand through the Refresh context menu item. The type field picks where the renderer comes
 * from: a plain Renderer, the renderer reached through the ParticleSystem, or a TrailRenderer.
 */
using UnityEngine;

public class SetSortingLayer : MonoBehaviour {
	public enum SortingLayerType {
		Mesh,
		Particle,
		Trail,
	};

	public SortingLayerType type;
	public string sortingLayerName;
	public int sortingOrder;

	void Start() {
		Refresh();
	}

	[ContextMenu("Refresh")]
	public void Refresh() {
		switch (type) {
			case SortingLayerType.Mesh:
				GetComponent<Renderer>().sortingLayerName = sortingLayerName;
				GetComponent<Renderer>().sortingOrder = sortingOrder;
				break;

			case SortingLayerType.Particle:
				// Reaches the Renderer through the ParticleSystem component, so a ParticleSystem
				// must exist on this object.
				GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = sortingLayerName;
				GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = sortingOrder;
				break;

			case SortingLayerType.Trail:
				TrailRenderer renderer = GetComponent<TrailRenderer>();
				renderer.sortingLayerName = sortingLayerName;
				renderer.sortingOrder = sortingOrder;
				break;
		}
	}
}
