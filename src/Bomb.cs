using UnityEngine;

public class Bomb : MonoBehaviour
{
 
    // Start is called before the first frame update
    void Start()
    {
        // Invoke finds die by its string name, so renaming die silently breaks removal.
        Invoke("die",.6f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void die()
    {
        // Removes the whole object, not only this component.
        Destroy(this.gameObject);
    }
}
