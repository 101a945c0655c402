/*
 * Keeps the attached GameObject alive across scene loads by marking it in Awake.
 */
using UnityEngine;

public class PersistentObject : MonoBehaviour
{
    public void Awake()
    {
        GameObject.DontDestroyOnLoad(gameObject);
    }
}
