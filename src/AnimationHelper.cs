/*
 * Cycles a SpriteRenderer through one sprite set from spritesDatas at framePerSec, and can switch
 * sets while it runs. OnEnable starts a coroutine that draws
 * spritesDatas[currentSpriteDataIndex].sprites[CurrentFrame], advances the frame and waits a
 * cached interval. The CurrentFrame setter either wraps the frame or holds it on the last sprite.
 * The play methods only change the set index and reset the frame, so the running coroutine picks
 * up the new set on its next tick.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 애니매이션이나 움직이는 정도는 인스펙터 창에서 조절 가능
/// 타겟 스프라이트 랜더러 필수
/// 움직이는 스프라이트는 스라이트 어레이로 작성
/// </summary>
public class AnimationHelper : MonoBehaviour
{
    [SerializeField] private SpriteRenderer targetSr;

    public bool isRepeat = true;
    public int framePerSec = 12;
    [Space]
    public int currentSpriteDataIndex;

    /// <summary>
    /// Writing past MaxFrame wraps to 0 when isRepeat is set, or stays on MaxFrame otherwise. For
    /// example, with 4 sprites MaxFrame is 3, and writing 4 gives 0 when repeating and 3 when not.
    /// Writing the public currentFrame field directly skips this check.
    /// </summary>
    private int CurrentFrame 
    {
        get
        {
            return currentFrame;
        }

        set
        {
            var maxFrame = MaxFrame;
            if (value > maxFrame)
            {
                value = isRepeat ? 0 : maxFrame;
            }

            currentFrame = value;
        }
    }

    public int currentFrame;

    [Space]
    public SpritesData[] spritesDatas;

    private WaitForSeconds waitForNextFrame;

    private WaitUntil waitUntilNextAnim;

    /// <summary>
    /// This is the index of the last sprite in the active set, so it reads spritesDatas at the
    /// current index.
    /// </summary>
    private int MaxFrame { get { return spritesDatas[currentSpriteDataIndex].sprites.Length - 1; } }

    private void OnValidate()
    {
        if (targetSr == null)
        {
            targetSr = GetComponent<SpriteRenderer>();
        }
    }

    private void Awake()
    {
        // The interval is built once, so changing framePerSec later has no effect. At 12 frames
        // per second each tick waits about 0.083 s.
        waitForNextFrame = new WaitForSeconds(1f / framePerSec);
    }

    private void OnEnable()
    {
        // A new loop starts on every enable. The previous loop ended when its while check saw the
        // object inactive.
        DoAnimation();
    }

    public void DoAnimation()
    {
        StartCoroutine(IeDoAnimtaion());
    }

    public void PlayAnimationByIndex(int index)
    {
        currentSpriteDataIndex = index;
        // Setting the frame goes through the setter, which reads MaxFrame for the new index, so
        // index must be valid for spritesDatas.
        CurrentFrame = 0;
    }

    public void PlayAnimationIndexThenPlayNextIndex(int index, int nextIndex)
    {
        StartCoroutine(IePlayAnimationIndexThenPlayNextIndex(index, nextIndex));
    }

    IEnumerator IePlayAnimationIndexThenPlayNextIndex(int index, int nextIndex)
    {
        if (waitUntilNextAnim == null)
        {
            // The predicate is built once and reused. It reads CurrentFrame and MaxFrame on each
            // check, so it always tests the set that is active at that moment. With 4 sprites, the
            // switch happens once the counter reaches 2.
            waitUntilNextAnim = new WaitUntil(() => (CurrentFrame == MaxFrame - 1));
        }

        PlayAnimationByIndex(index);
        yield return waitUntilNextAnim;
        PlayAnimationByIndex(nextIndex);
    }


    private IEnumerator IeDoAnimtaion()
    {
        while (this.gameObject.activeInHierarchy)
        {
            // The sprite is drawn first and the counter is advanced after, so the setter's wrap
            // decides which sprite the next tick shows.
            targetSr.sprite = spritesDatas[currentSpriteDataIndex].sprites[CurrentFrame];
            CurrentFrame++;

            yield return waitForNextFrame;
        }
    }
}
