/*
 * Moves a drone between its slot and an orbit around the tank. On game start, if the drone's
 * TankSlot has an item, the drone leaves its slot and chases a follow point with SmoothDamp. That
 * point is parented to an anchor under TankManager, which a second coroutine spins, so the chase
 * traces a circle. On game end or tank death both loops stop on their next step, the anchor is
 * reset and the drone goes back into its slot at firstPos and firstRot. IsOnGame is the flag both
 * coroutines poll.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AlsaVo;

public class BaseDron : MonoBehaviour
{
    /// <summary>
    /// This field hides the inherited transform property. Awake and OnValidate fill it from
    /// GetComponent when it is empty.
    /// </summary>
    [SerializeField] private Transform transform; //자기자신 트랜스폼
    
    [SerializeField] private GameObject SlotGroup; //자신이 담겨 있었던 슬롯 그룹
    private Transform slotGroupTrs; //위 그룹의 트랜스폼

    [SerializeField] private float spinSpeed = 1f;
    [SerializeField] private int spinDir = 1;

    [SerializeField] private GameObject rotationAnchorObj;

    [SerializeField] private Vector3 firstPos;
    [SerializeField] private Vector3 firstRot;

    private const string dronAnchorObjName = "DronAnchor";
    private Transform rotaionAnchorTrs;

    private const string followPoinObjNameForm = "FollowPoint{0}";
    private Transform followPointTrs;

    /// <summary>
    /// Works like an inspector button: ticking it in OnValidate captures the current local position
    /// and rotation into firstPos and firstRot, then clears itself.
    /// </summary>
    [SerializeField] private bool IsNeedToResetFirstPosAndRot = false;

    /// <summary>
    /// SmoothDamp stores its velocity here between frames, and the value carries over from one game
    /// to the next.
    /// </summary>
    private Vector3 refVec = Vector3.zero;
    private float followTime = 0.7f;

    private bool IsOnGame = false;

    private Coroutine followCor, spinCor;

    private void Awake()
    {
        if (transform == null)
        {
            transform = GetComponent<Transform>();
        }
    }

    private Transform SlotGroupTrs
    {
        get
        {
            if (slotGroupTrs == null)
            {
                slotGroupTrs = SlotGroup.transform;
            }
            return slotGroupTrs;
        }
    }

    private GameObject RotationAnchorObj
    {
        get
        {
            if (rotationAnchorObj == null) 
            {
                // The anchor object is assigned before InitAnchor runs. InitAnchor reads
                // RotainAnchorTrs, which goes through this getter, so the field must already be
                // set or the getter would create the anchor again.
                var rotAnchor = new GameObject(dronAnchorObjName);
                rotAnchor.transform.SetParent(TankManager.Instance.transform);
                rotationAnchorObj = rotAnchor;

                InitAnchor();
            }

            return rotationAnchorObj;
        }
    }
    private Transform RotainAnchorTrs
    {
        get
        {
            if (rotaionAnchorTrs == null) 
            {
                rotaionAnchorTrs = RotationAnchorObj.transform;
            }
            return rotaionAnchorTrs;
        }
    }

    private Transform FollowPointTrs
    {
        get
        {
            if (followPointTrs == null)
            {
                // The point is first placed at the drone's origin, then moved under the anchor.
                // SetParent keeps its world position, so it sits at the drone's offset from the
                // anchor and the anchor's spin carries it in a circle. The point is created once
                // and reused in later games.
                var followPoint = new GameObject();
                followPoint.transform.SetParent(this.transform);
                followPointTrs = followPoint.transform;
                followPointTrs.localPosition = Vector3.zero;
                followPointTrs.SetParent(RotainAnchorTrs);

                followPoint.name = string.Format(followPoinObjNameForm, followPointTrs.GetSiblingIndex());
            }

            return followPointTrs;
        }
    }


    void OnValidate()
    {
        if(IsNeedToResetFirstPosAndRot)
        {
            firstPos = transform.localPosition;
            firstRot = transform.localRotation.eulerAngles;

            IsNeedToResetFirstPosAndRot = false;
        }

        if(transform == null)
        {
            transform = GetComponent<Transform>();
        }
    }

    void Start()
    {
        // The start listener and the shared end/death listener are registered with this drone's
        // GameObject. The reset below can run twice, for example on death and then on game end,
        // and a repeated reset gives the same result.
        EventManager.Instance.AddListener(EventType.Event_Tank_StartGame, new EventData(gameObject, (poster) => EventListenGameStart()));

        var eventData = new EventData(gameObject, (poster) => EventListenGameEnd());
        EventManager.Instance.AddListener(EventType.Event_Game_End, eventData);
        EventManager.Instance.AddListener(EventType.Event_Tank_Die, eventData);
    }
    
    private void EventListenGameStart()
    {
        // Drones in empty slots stay in their slot and do not orbit.
        if (GetComponent<TankSlot>().item == null)
        {
            return;
        }

        IsOnGame = true;
        transform.SetParent(RotainAnchorTrs);

        // The FollowPointTrs argument is evaluated here, while the drone is still under the
        // anchor. The coroutine then detaches the drone to the scene root before its first yield.
        StartFollowPoint(FollowPointTrs);
        StartSpinDron();
    }

    private void StartFollowPoint(Transform followerTrs)
    {
        // Any earlier follow loop is stopped first, so only one loop moves the drone.
        if (followCor != null)
        {
            StopCoroutine(followCor);
        }

        followCor = StartCoroutine(IeStartFollowPoint(followerTrs));
    }

    private IEnumerator IeStartFollowPoint(Transform followerTrs)
    {
        transform.SetParent(null);

        while (IsOnGame)
        {
            // The direction is taken before the move, and the drone's up axis faces the point it
            // is chasing.
            var dirVec = followerTrs.position - transform.position;
            transform.position = Vector3.SmoothDamp(transform.position, followerTrs.position, ref refVec, followTime);

            transform.up = dirVec;

            yield return null;
        }

        followCor = null;
    }

    private void EventListenGameEnd()
    {
        // Clearing the flag makes both the follow loop and the spin loop exit on their next step.
        IsOnGame = false;
        InitAnchor();

        transform.SetParent(SlotGroupTrs);
        transform.localPosition = firstPos;
        transform.localRotation = Quaternion.Euler(firstRot);
    }

    private void InitDron()
    {
        InitAnchor();
    }

    private void InitAnchor()
    {
        RotainAnchorTrs.localPosition = Vector3.zero;
        RotainAnchorTrs.localRotation = Quaternion.Euler(Vector3.zero);
    }

    /// <summary>
    /// game mode
    /// </summary>
    private void StartSpinDron()
    {
        if(spinCor != null)
        {
            StopCoroutine(spinCor);
        }

        spinCor = StartCoroutine(IeSpinDron());
    }

    private IEnumerator IeSpinDron()
    {
        while (IsOnGame)
        {
            // The anchor turns spinSpeed degrees per second about the back axis. A spinDir of -1
            // reverses the direction.
            RotainAnchorTrs.Rotate(Vector3.back * spinDir, Time.deltaTime * spinSpeed);

            yield return null;
        }

        spinCor = null;
    }
}
