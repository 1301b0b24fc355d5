using UnityEngine;

/// <summary>
/// Placed on each face collider; Die2 reads value when its upward ray hits this object.
/// </summary>
public class DieValue : MonoBehaviour
{

    public int value = 1;

    // Start is called before the first frame update
    void Start()
    {
      
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
