/*
 * A resentment blob. Kill removes its rigidbody, makes it rise 3 units per second and destroys it
 * one second later; later calls to Kill do nothing. A blob that falls below y = -100 kills itself.
 */
using UnityEngine;


public class ResentmentController : MonoBehaviour
{
    public Color color;

    public bool WillDie { get { return willDie; } }
    bool willDie = false;

    public void Kill()
    {
        if (willDie) {
            return;
        }
        willDie = true;
        Destroy(GetComponent<Rigidbody>());
        Invoke("DestroyParent", 1f);
    }

    void DestroyParent()
    {
        Destroy(gameObject);
    }

    void Update()
    {
        if (willDie) {
            var p = transform.position;
            p.y += 3 * Time.deltaTime;
            transform.position = p;
        }
        if (transform.position.y < -100) {
            Kill();
        }
    }

    public void SetColor(Color newColor)
    {
        var r = GetComponent<Renderer>();
        color = newColor;
        r.material.SetColor("_Color", color);
    }
}
