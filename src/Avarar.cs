using UnityEngine;

/// <summary>
/// Both Unity hooks are empty; attaching this component changes nothing at runtime.
/// </summary>
public class Avarar : MonoBehaviour
{
   /// <summary>
    /// Start is called before the first frame update
    /// </summary>
    void Start()
    {
        
    }

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    void Update()
    {
        
    }
}
