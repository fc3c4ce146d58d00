/*
 * Keeps a label at the screen position of a Character plus offect. Start subscribes to the
 * place-change and destroy events and positions the label once. The destroy event hides the label,
 * and OnDisable unsubscribes both handlers.
 */
using UnityEngine;

public class CharacterName : MonoBehaviour
{
    public Character character;
    public Vector3 offect;
    void Start()
    {

        character.OnChangePlace += MovePlace;
        character.OnPlayerDestory += OnPlayerDisable;
        MovePlace();

    }

    void OnDisable()
    {
        character.OnChangePlace -= MovePlace;
        character.OnPlayerDestory -= OnPlayerDisable;
    }

    void OnPlayerDisable()
    {
        gameObject.SetActive(false);
    }
    public void MovePlace()
    {
        Vector3 dest = Camera.main.WorldToScreenPoint(character.transform.position + offect);
        transform.position = dest;

    }

}
