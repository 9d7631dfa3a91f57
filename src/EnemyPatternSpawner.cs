/*
 * Spawns two wave patterns of pooled walking enemies. For a line wave, a random screen edge is
 * picked, and GetRandomEdgePosVectorByIndex returns a start point while also setting the shared
 * moveDirection and gapBtwEnemy fields that MakeLine reads. A warning is then shown, and after a
 * wait, rows of enemies march across from that edge. A tornado wave places a rotation anchor at a
 * random central point and emits enemies one at a time along the anchor's up vector, turning it
 * after each spawn. Both coroutines are stopped by the EndStage and GameOver events.
 */
using System.Collections;
using UnityEngine;

public class EnemyPatternSpawner : MonoBehaviour
{
    private Camera mainCamera;

    private int currentStageIndex = 1;

    private Vector3 firstStartPos = Vector3.zero;
    private Vector3 startPos = Vector3.zero;
    private Vector3 startPosForRotaion = Vector3.zero;
    private Vector3 waringPosOffset = Vector3.zero;

    private Vector3 gapBtwEnemy = Vector3.zero;
    private Vector3 moveDirection = Vector3.zero;

    [SerializeField]
    private float distanceBtwEnemy = 0.3f;

    [SerializeField]
    private float delayBtwLine = 0.5f;

    private float waitForWarning = 2f;

    [SerializeField]
    private Transform rotaionAnchorTrs = default;

    [SerializeField]
    private ObjectPool warningMarkPool = default;

    /// <summary>
    /// Built from waitForWarning once in Start, so a later change to waitForWarning has no effect
    /// on it.
    /// </summary>
    private WaitForSeconds waitForWarningMark;

    private void Start()
    {
        mainCamera = Camera.main;
        waitForWarningMark = new WaitForSeconds(waitForWarning);
        // Stopping all coroutines ends any wave still spawning; enemies already spawned are left
        // in play.
        EventManager.Instance.AddListener(EEvent.EndStage, new EventData(this.gameObject, (poster) => {
            StopAllCoroutines();
        }));
        EventManager.Instance.AddListener(EEvent.GameOver, new EventData(this.gameObject, (poster) => {
            StopAllCoroutines();
        }));
    }

    public void MakeLineWave(int _currentStageIndex, int enemyAmountEachLine = 5, int amountOfLine = 5)
    {
        // MakeWalker reads this shared field at every spawn, so starting another wave while one
        // runs changes the stage passed to the remaining enemies of both.
        currentStageIndex = _currentStageIndex;
        StartCoroutine(IeMakeLineWave(amountOfLine, enemyAmountEachLine));
    }

    private IEnumerator IeMakeLineWave(int AmountOfEnemyLine, int amountOfEnemyEachLine)
    {
        // The int overload excludes the max, so the index is 0 to 3, one per screen edge, matching
        // the switch cases and the EViewDir cast below.
        int randomViewportIndex = UnityEngine.Random.Range(0, 4);
        WaitForSeconds waitForNextLine = new WaitForSeconds(delayBtwLine);


        // Besides the start point, this call sets moveDirection and gapBtwEnemy, which every later
        // MakeLine call in this wave depends on.
        startPos = GetRandomEdgePosVectorByIndex(randomViewportIndex);
        firstStartPos = startPos;

        Vector3 directionVector = Vector3.zero;

        // This vector goes only to the warning mark and is the reverse of the moveDirection chosen
        // for the same index: index 0 gives up here while enemies move down.
        switch (randomViewportIndex)
        {
            case 0:
                directionVector = Vector3.up;
                break;
            case 1:
                directionVector = Vector3.down;
                break;
            case 2:
                directionVector = Vector3.right;
                break;
            case 3:
                directionVector = Vector3.left;
                break;
            default:
                break;
        }

        NewInGameUIManager.Instance.warningBackGroup.ShowWarningBack((WarningBackGroup.EViewDir)randomViewportIndex,2.5f);


        MonsterSpawnManager.Instance.ShowWarningMark(startPos, directionVector, Color.green);
        // Rows start only after the warning delay, 2 seconds by default.
        yield return waitForWarningMark;
        for (int i = 0; i < AmountOfEnemyLine; i++)
        {
            // MakeLine advances startPos along the row, so each row restarts from the same edge
            // point; with the defaults, 5 rows leave the same spot 0.5 seconds apart.
            startPos = firstStartPos;
            MakeLine(amountOfEnemyEachLine);
            yield return waitForNextLine;
        }
    }

    public void MakeTornadoWave(int _currentStageIndex, int enemyAmount = 20, int enemyAmounInCircle = 5, float delayEachEnemy = 0.5f)
    {
        currentStageIndex = _currentStageIndex;
        StartCoroutine(IeMakeTornadoWave(enemyAmount, enemyAmounInCircle, delayEachEnemy));
    }

    private IEnumerator IeMakeTornadoWave(int enemyAmount = 20, int enemyAmounInCircle = 5, float delayEachEnemy = 0.5f)
    {
        WaitForSeconds waitForNextEnemy = new WaitForSeconds(delayEachEnemy);

        // Resetting the rotation makes the first enemy move along world up.
        rotaionAnchorTrs.localRotation = Quaternion.Euler(Vector3.zero);
        startPosForRotaion = GetRandomAreaPosVector();
        rotaionAnchorTrs.position = startPosForRotaion;

        for (int i = 0; i < enemyAmount; i++)
        {
            MakeWalker(startPosForRotaion, rotaionAnchorTrs.up);
            // The division is integer division: 5 per circle gives 72-degree steps, and 7 gives 51
            // degrees. With 20 enemies and 5 per circle, the anchor turns through 4 full circles.
            rotaionAnchorTrs.Rotate(Vector3.forward * (360 / enemyAmounInCircle));
            yield return waitForNextEnemy;
        }

    }


    private void MakeLine(int amountOfEnemy)
    {

        for (int i = 0; i < amountOfEnemy; i++)
        {
            // On the top edge, with distanceBtwEnemy 0.3 and 5 enemies, they are placed at x,
            // x+0.3, and so on up to x+1.2 world units, all moving down.
            MakeWalker(startPos, moveDirection);
            startPos += gapBtwEnemy;
        }
    }

    private void MakeWalker(Vector3 startPos, Vector3 _moveDirection)
    {
        IngameEnemy ingameEnemy = ResourceManager.Instance.GetEnemyFromPool(2);
        ingameEnemy.transform.position = startPos;
        ingameEnemy.SetMoveDirection(_moveDirection);
        ingameEnemy.Init(currentStageIndex);
        // Each walker is registered in MonsterSpawnManager's list as soon as it is spawned.
        MonsterSpawnManager.Instance.ingameEnemies.Add(ingameEnemy);
    }


    private Vector3 GetRandomEdgePosVectorByIndex(int index = 0)
    {
        Vector3 viewPoint;

        switch (index)
        {
            case 0:
                // A viewport offset of 0.1 to 0.7 along the edge leaves room for the row, which
                // extends right or up from here by gapBtwEnemy per enemy.
                viewPoint = new Vector3(UnityEngine.Random.Range(0.1f, 0.7f), 1, 0);
                moveDirection = Vector3.down;
                gapBtwEnemy = Vector3.right * distanceBtwEnemy;
                waringPosOffset = Vector3.down;
                break;
            case 1:
                viewPoint = new Vector3(UnityEngine.Random.Range(0.1f, 0.7f), 0, 0);
                moveDirection = Vector3.up;
                gapBtwEnemy = Vector3.right * distanceBtwEnemy;
                waringPosOffset = Vector3.up;
                break;
            case 2:
                viewPoint = new Vector3(1, UnityEngine.Random.Range(0.1f, 0.7f), 0);
                moveDirection = Vector3.left;
                gapBtwEnemy = Vector3.up * distanceBtwEnemy;
                waringPosOffset = Vector3.left;
                break;
            case 3:
                viewPoint = new Vector3(0, UnityEngine.Random.Range(0.1f, 0.7f), 0);
                moveDirection = Vector3.right;
                gapBtwEnemy = Vector3.up * distanceBtwEnemy;
                waringPosOffset = Vector3.right;
                break;
            default:
                viewPoint = new Vector3(UnityEngine.Random.Range(0.1f, 0.7f), 1, 0);
                moveDirection = Vector3.down;
                gapBtwEnemy = Vector3.right * distanceBtwEnemy;
                waringPosOffset = Vector3.down;
                break;
        }


        // A viewport z of 0 maps to the camera's own depth, so z is then set to 0 to place enemies
        // on the world z=0 plane.
        var randomPos = mainCamera.ViewportToWorldPoint(viewPoint);
        randomPos.z = 0;
        return randomPos;
    }

    private Vector3 GetRandomAreaPosVector()
    {
        // Restricts the tornado centre to the middle half of the view on both axes.
        Vector3 viewPoint = new Vector3(UnityEngine.Random.Range(0.25f, 0.75f), UnityEngine.Random.Range(0.25f, 0.75f), 0);
        var randomPos = mainCamera.ViewportToWorldPoint(viewPoint);
        randomPos.z = 0;


        return randomPos;
    }
}
