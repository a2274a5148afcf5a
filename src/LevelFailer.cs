/*
 * Fails the level when an object whose tag matches tagToCompare touches this trigger or collider.
 * It does this by sending LevelFailed to the gameplay manager object.
 */
using UnityEngine;

public class LevelFailer : MonoBehaviour
{
    public GameObject gameManager;
    public string tagToCompare = "PlayerColider";

    // Use this for initialization
    void Start()
    {
        if (!gameManager)
        {
            // Falls back to the scene's GameplayManager when none is assigned.
            gameManager = FindObjectOfType<GameplayManager>().gameObject;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log("collllll: " + other.tag);
        if (other.CompareTag(tagToCompare))
        {
            // SendMessage looks up the method by name on the manager's components.
            gameManager.SendMessage("LevelFailed");
        }
    }

    void OnCollisionEnter(Collision other)
    {


        Debug.Log("collllll: " + other.gameObject.tag);
        if (other.gameObject.CompareTag(tagToCompare))
        {
            gameManager.SendMessage("LevelFailed");
        }
    }
}
