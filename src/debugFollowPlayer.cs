/*
 * Each frame, moves this object to the position of the player object found by name in Start.
 */
using UnityEngine;


public class debugFollowPlayer : MonoBehaviour
    {
    Transform player;

    void Start()
    {
        player = GameObject.Find("2. P3 Player").GetComponent<Transform>(); 
    }

	void Update()
    {
        transform.position = player.position;
	}

}
