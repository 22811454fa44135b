/*
 * Cargo piece that is held kinematic for 0.5 s after Start and then falls. Touching a
 * Terrain-tagged object destroys it and counts it both on its pickup point and in the static
 * itemsDropped, which game_Manager turns into a score penalty.
 */
using UnityEngine;

public class goodsGravity : MonoBehaviour {
    public GameObject pickupPoint;
    public static int itemsDropped;
	// Use this for initialization
	void Start () {
        Invoke("TurnOnGravity", 0.5f);
        // Each piece's Start resets the shared tally, so the count restarts with each scene load.
        itemsDropped = 0;
	}
	
	void TurnOnGravity()
    {
        gameObject.GetComponent<Rigidbody>().isKinematic = false;
        gameObject.GetComponent<Rigidbody>().useGravity = true;
    }

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "Terrain")
        {
            gameObject.transform.parent = null;
            Destroy(gameObject);
            pickupPoint.GetComponent<PickupPoint>().countDroppedObjects();
            itemsDropped++;
        }
    }
}
