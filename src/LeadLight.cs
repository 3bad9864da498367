using UnityEngine;

/// <summary>
/// A stage light. While following, it turns toward its performer.
/// </summary>
public class LeadLight : MonoBehaviour
{
    public bool following;
    public Transform performer;

    void Update()
    {
        if (following)
        {
            transform.LookAt(performer.position);
        }
    }
}
