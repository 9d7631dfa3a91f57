/*
 * Base for units that hold hit points and an attack power and hurt each other on contact.
 * ColliderTrigger makes this unit damage another by its Power and, when that unit asks for it,
 * shows a damage popup halfway between them. Damaged lowers hit points through the Current_Hp
 * setter, which subclasses override to react to death. Setting Max_Hp also refills Current_Hp,
 * which is how a pooled unit comes back to life. Start subscribes the unit to GAME_END, whose
 * handler by default returns it to its pool through DestroySelf.
 */
using UnityEngine;

public class BaseUnit : PoolableObject
{
    public bool isNeedToShowDmg; 

    public Transform transform;

    int max_hp;

    // 사망했는지 체크 -> 사망했다면 이벤트포스트 재사용 방지
    protected bool isDeadAlready;
    protected int current_hp;

    protected int power;

    Vector3 detectPos = Vector3.zero;

    [SerializeField]
    protected Collider2D colliderItsef;
    [SerializeField]
    protected LayerMask layerMask;
    [SerializeField]
    protected bool isAbleToTrig = true;

    float baseEffectScale = 2f;

    protected int Max_Hp
    {
        get
        {
            return max_hp;
        }
        set
        {
            max_hp = value;
            // Refills hit points: Max_Hp = 3000 also sets Current_Hp to 3000 through the virtual
            // setter, so the overrides run here too.
            Current_Hp = max_hp;
        }
    }

    public virtual int Current_Hp
    {
        get
        {
            return current_hp;
        }
        set
        {
            current_hp = value;

            // Keeps the dead flag only while hit points stay at or below zero. Any positive value
            // clears it, and this setter never sets it; that is left to the overrides.
            isDeadAlready &= current_hp <= 0;
        }
    }

    public virtual int Power
    {
        get
        {
            return power;
        }
        set
        {
            power = value;
        }
    }

    protected virtual void Start()
    {
        EventManager.Instance.AddListener(GameEvent.GAME_END, new EventData(gameObject, poster =>
        {
            GameEnd();
        }));
    }

    public virtual void GameEnd()
    {
        DestroySelf();    
    }

    protected virtual void DestroySelf()
    {
        // Only an active unit that has a pool is pushed back; otherwise nothing happens.
        if (gameObject.activeInHierarchy && Pool != null)
        {
            Push();
        }
    }

    public virtual void Damaged(int damage)
    {
        Current_Hp -= damage;
    }

    protected virtual void OnValidate()
    {
        if (colliderItsef == null)
        {
            colliderItsef = GetComponent<Collider2D>();
        }
        if (transform == null)
        {
            transform = GetComponent<Transform>();
        }
    }

    public virtual void ColliderTrigger(BaseUnit unit)
    {
        BaseUnit target = unit;

        if (target == null)
        {
            return;
        }

        // The other unit takes this unit's Power, and the popup below belongs to that other unit.
        target.Damaged(Power);

        if (target.isNeedToShowDmg)
        {
            // Midpoint of the two units, e.g. (0,0,0) and (2,4,0) give (1,2,0).
            Vector3 detectPos = (transform.position + unit.transform.position) / 2f;

            target.ShowDamageUI(Power, detectPos);
        }
    }

    public virtual void ShowDamageUI(int damage, Vector3 pos)
    {
        // A damage of int.MaxValue shows no popup.
        if (damage < int.MaxValue)
        {
            DamageUiManager.Instance.ShowDamageUI(damage, pos);
        }   
    }

    public virtual void ShowEffect(int index, Transform posTrs, float scale = 1.0f)
    {
        var pool = ObjectPoolManager.Instance.effectGroup;
        // Keeps the index inside the effect pools, e.g. 7 with 5 pools gives 4 and -1 gives 0.
        int clampedIndex = Mathf.Clamp(index, 0, pool.pools.Length - 1);

        if (posTrs == null)
            posTrs = transform;

        EffectController effCtrller = pool.pools[clampedIndex].PopObject().GetComponent<EffectController>();

        effCtrller.SetPosition(posTrs.transform.position);
        // Final scale is the argument times baseEffectScale, so the default 1 gives 2 and 0.5
        // gives 1.
        effCtrller.SetScale(Vector3.one * scale * baseEffectScale);
        effCtrller.LookAt(posTrs.up);
    }
} // end class
