/*
 * Picks a sprite from one of several indexed sprite sets by a 0-to-1 progress value and assigns it
 * to a SpriteRenderer when GetCurrentSprite is called.
 */
using UnityEngine;

[System.Serializable]
public class SpritesData
{
    public int index;
    public Sprite[] sprites;
}

public class SpriteImporter : MonoBehaviour
{
    [SerializeField]
    private SpritesData[] spritesDatas;
    [SerializeField]
    [Range(0, 1)]
    public float currentFrameRate;

    public int currentIndex;
    private int CurrentIndex { get { return Mathf.Clamp(currentIndex, 0, spritesDatas.Length - 1); } }
    private int currentFrame { get { return Mathf.FloorToInt(spritesDatas[currentIndex].sprites.Length * currentFrameRate); } }

    [SerializeField]
    private SpriteRenderer sr;

    private void OnValidate()
    {
        if (sr == null)
        {
            sr = GetComponent<SpriteRenderer>();
        }
    }
    public void SetCurrentIndex(int index)
    {
        currentIndex = Mathf.Clamp(index, 0, spritesDatas.Length - 1);
    }
    public void GetCurrentSprite()
    {
        // With 10 sprites and a rate of 0.55, floor(5.5) is 5 and index 4 is shown; a rate of 0
        // gives -1, clamped to 0, and a rate of 1 gives index 9.
        int spriteIndex = Mathf.Clamp(currentFrame - 1, 0, spritesDatas[currentIndex].sprites.Length - 1) ;
        sr.sprite = spritesDatas[currentIndex].sprites[spriteIndex];
    }
    public void DoAnimation()
    {

    }
    
}
