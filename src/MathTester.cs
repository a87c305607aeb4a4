/*
 * A self-restarting Spawn coroutine places units in a grid. Each pass waits a second and turns
 * production on if the count is below maxUnit. It then lays out one row along x, spaceSide apart
 * and 0.5 s between units, and steps spaceFront back in z. After Rows rows it moves areaSelector
 * to the next Areas entry and resets Spawner. SpawnUnity spawns only while TestColi reports no
 * overlap. Reaching maxUnit stops production, and pressing space lowers the count so production
 * can resume.
 */
using UnityEngine;
using System.Collections;

public class MathTester : MonoBehaviour {
    public bool isProducing;
    public TestColider TestColi;

    public Transform areaSelector;
    public Transform Spawner;

    public Transform AreaMiddle;
    public Vector3[] Areas;
    public GameObject Unit;

    public float rangeSpawn;

    public int maxUnit;
    public int numUnits;



    public int Troop;
    public int Colums;
    public int Rows;

    public float spaceSide;
    public float spaceFront;

    public float timeColum;
    public float timeRow;
    public float timeArea;

    int cur_Row;
    int cur_Area;

    // Update is called once per frame
    void Update () {
        if (Input.GetKeyDown("space"))
        {
            DeleteUnit();
        }
    }

    void DeleteUnit()
    {
        numUnits--;
    }
    

    void Start () {

        StartSpawn();

    }

    void StartSpawn()
    {
        cur_Area = 0;
        cur_Row = 0;
        // Areas must hold at least one entry, since index 0 is read here.
        areaSelector.transform.localPosition = Areas[cur_Area];
        StartCoroutine(Spawn());
    }

    private IEnumerator Spawn()
    {

        yield return new WaitForSeconds(1);

        // Production resumes only once the count has dropped below maxUnit, for example after
        // space removed a unit.
        if (numUnits < maxUnit && isProducing == false)
        {
            isProducing = true;
        }

       if (isProducing == true)
       {


            // The row's starting x is kept so the spawner can return to it after stepping
            // sideways.
            Vector3 oldPos = Spawner.localPosition;

                bool hitSomething = TestColi.Somethinghere;

                if (!hitSomething)
                    SpawnUnity();

                // Starts at 1 because the row's first unit was placed above, so a row holds Colums
                // units; with Colums 3 and spaceSide 2 they sit at x, x+2 and x+4.
                for (int i = 1; i < Colums; i++)
                {
                    // By now SpawnUnity has already reset area, row and spawner, so the restarted
                    // pass begins from the first area.
                    if (numUnits >= maxUnit)
                    {
                        StartCoroutine(Spawn());
                        yield break;
                    }

                    Spawner.localPosition += new Vector3(spaceSide, 0, 0);


                    yield return new WaitForSeconds(0.5f);

                    SpawnUnity();
                }

                if (numUnits >= maxUnit)
                {
                    StartCoroutine(Spawn());
                    yield break;
                }

                yield return new WaitForSeconds(0.5f);

                // Returns to the row's start x with y forced to 0, then moves one row deeper
                // toward negative z.
                Spawner.localPosition = new Vector3(oldPos.x, 0, Spawner.localPosition.z);

                Spawner.localPosition -= new Vector3(0, 0, spaceFront);



                cur_Row++;
                if (cur_Row < Rows)
                {
                    StartCoroutine(Spawn());
                }
                else
                {
                    // After the last row it moves to the next area, wrapping to the first, and
                    // starts again from the spawner's origin.
                    cur_Row = 0;
                    cur_Area++;

                    if (cur_Area >= Areas.Length)
                        cur_Area = 0;

                    areaSelector.transform.localPosition = Areas[cur_Area];

                    Spawner.localPosition = new Vector3(0, 0, 0);

                    StartCoroutine(Spawn());
                }
       }
        else
        {
            // While idle, the coroutine keeps rechecking once a second.
            StartCoroutine(Spawn());
        }
    }

    /// <summary>
    /// Moves the spawner (Colums - 1) * spaceSide along x in one step, the same offset that a full
    /// row walk reaches.
    /// </summary>
    void ColumMove()
    {
        for (int i = 1; i < Colums; i++)
        {
            Spawner.localPosition += new Vector3(spaceSide, 0, 0);
        }
    }

    void SpawnUnity()
    {
        bool hitSomething = TestColi.Somethinghere;

        if (!hitSomething)
        {
            if (isProducing == true)
            {
                Instantiate(this.Unit, this.Spawner.position, this.transform.rotation);
                numUnits++;

                // Hitting the cap stops production and resets the area, row and spawner position.
                if (numUnits >= maxUnit)
                {
                    isProducing = false;
                    cur_Area = 0;
                    cur_Row = 0;
                    areaSelector.transform.localPosition = Areas[cur_Area];
                    Spawner.localPosition = new Vector3(0, 0, 0);
                }
            }
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(AreaMiddle.position, rangeSpawn);
    }
}
