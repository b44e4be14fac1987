using UnityEngine;

public class Level1Tutorial2 : MonoBehaviour {
	public RectTransform tutorial2;

    bool isHoldeSprint;
    // Use this for initialization
    void Start () {
		
    }
	
	// Update is called once per frame
	void Update () {


    }

    /// <summary>
    /// There is no guard here, so the hint shows on every entry, and this script never hides it.
    /// </summary>
    void OnTriggerEnter2D(Collider2D obj) {
        if (obj.name.Equals(Settings.SnakeHead)) {
            TransformHelper.Show(tutorial2);
        }
    }
}
