/*
 * Applies a tank's tire sprite to every tire renderer and the sprite mask, and places the skid
 * mark makers from the same tank data. It also switches the animator between its Idle and Move
 * states. In the editor, OnValidate fills missing references from this object and its children.
 */
using UnityEngine;

public class TireAnimationController : MonoBehaviour
{
    public Sprite currentTireSprite;
    [SerializeField] private SkidMarkMaker[] skidMarkMakers;
    [SerializeField] private SpriteMask spriteMask;
    [SerializeField] private Animator anim;
    [SerializeField] private SpriteRenderer[] tireSrs;
    private const string idleAnim = "Idle";
    private const string moveAnim = "Move";

    private void OnValidate()
    {
        if (spriteMask == null)
        {
            spriteMask = GetComponent<SpriteMask>();
        }
        if (anim == null)
        {
            anim = GetComponent<Animator>();
        }
        if (tireSrs == null)
        {
            tireSrs = GetComponentsInChildren<SpriteRenderer>();
        }
        if (skidMarkMakers.Length == 0)
        {
            skidMarkMakers = GetComponentsInChildren<SkidMarkMaker>();
        }
    }

    public void SetCurrentTireByTankData(DataTankAsItem tankdata)
    {
        currentTireSprite = tankdata.tireSprite;
        for (int i = 0; i < tireSrs.Length; i++)
        {
            tireSrs[i].sprite = currentTireSprite; 
        }
        spriteMask.sprite = currentTireSprite;
        for (int i = 0; i < skidMarkMakers.Length; i++)
        {
            // Positions are matched to makers by index, so tankdata.skidMarkPositions needs at
            // least as many entries as skidMarkMakers.
            skidMarkMakers[i].SetPosition(tankdata.skidMarkPositions[i]);
        }
    }
    public void PlayMoveAnim()
    {
        anim.Play(moveAnim);
    }
    public void PlayIdleAnim()
    {
        anim.Play(idleAnim);
    }
}
