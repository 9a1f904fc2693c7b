using UnityEngine;

public class Flower : MonoBehaviour
{
    public Sprite[] sprites;
    public SpriteRenderer spriteRenderer;

    // Start is called before the first frame update
    void Start()
    {
        // The int overload of Random.Range excludes its maximum, so the index is 0..Length-1. The
        // Floor does nothing here. An empty array throws.
        int RandomNum = ((int)Mathf.Floor(Random.Range(0, sprites.Length)));
        spriteRenderer.sprite = sprites[RandomNum];
    }
}
