/*
 * Turns the local player's mouse and keyboard input into unit selection, move and attack orders,
 * spell targeting and cursor changes. Update runs only for the local, undefeated player and
 * branches on currentstate: Normal handles the hover cursor, right-click orders and left-click or
 * drag selection, while SpellTarget and AOE wait for a target and return to Normal on a left
 * click. The selection lives in selectedObject, and selectableObjects and EnemyObjects are filled
 * from outside. Selection changes made here update the UI_selection panel and set the unit's
 * CurrentlySelected flag before calling ClickMe. Start must run first so the UI, minimap, AOE
 * marker and raycaster references exist, and SwitchStateSpell and SwitchStateSpellAoe are the
 * public ways into the targeting states.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Click : NetworkBehaviour
{
    /// <summary>
    /// Input mode that Update branches on: Normal for selection and orders, SpellTarget for a
    /// single-target spell, AOE for a ground-targeted area spell.
    /// </summary>
    public enum CursorState
    {
        Normal,
        SpellTarget,
        AOE

    }



    public CursorState currentstate;
    /// <summary>
    /// Set by a left-button press in Normal state and cleared after a drag selection, so a release
    /// only box-selects after a press that set it.
    /// </summary>
    bool canSelect = false;
    /// <summary>
    /// Set by CombatSystem when this player's base is removed; while it is true, Update ignores all
    /// input.
    /// </summary>
    public bool Defeted;
    public Texture2D cursorWhite;
    public Texture2D cursorGreen;
    public Texture2D cursorRed;
    public Texture2D cursorAimRed;
    public Texture2D cursorAimGreen;
    /// <summary>
    /// Chosen by SwitchStateSpell or SwitchStateSpellAoe and only picks the green or red aim
    /// cursor; the SpellTarget team check reads the ability's own isHealingSpell instead.
    /// </summary>
    bool isHealingSpell = false;
    /// <summary>
    /// Centre of the red aim texture, computed in Start; the cursor setters pass hotSpot rather
    /// than this.
    /// </summary>
    public Vector2 MidSpot;
    /// <summary>
    /// Double-click tracking: one_click marks a first click on clickGO made at timerDbClk, and
    /// Update clears it once more than delay seconds have passed.
    /// </summary>
    private bool one_click = false;
    private bool timer_running;
    private float timerDbClk;
    public CursorMode cursorMode = CursorMode.ForceSoftware;
    public Vector2 hotSpot = Vector2.zero;
    /// <summary>
    /// Layers hit by the hover, attack, selection and spell raycasts; the ground-move and AOE
    /// raycasts ignore this mask and test the Ground tag instead.
    /// </summary>
    [SerializeField]
    private LayerMask clickAbleLayer;
    public float delay;
    /// <summary>
    /// Team this input acts for; compared with Health.TeamH, Unit.TeamU and BaseSpawner.Team to
    /// tell own objects from enemy ones.
    /// </summary>
    public int TeamClick;
    public UI_selection ui_selectionRef;
    public MiniMap miniMapRef;
    /// <summary>
    /// selectedObject is the current selection; selectableObjects and EnemyObjects are filled and
    /// pruned by CombatSystem per team, which keeps the hero out of selectableObjects so it is
    /// reached through myHeroClick.
    /// </summary>
    public List<GameObject> selectedObject = new List<GameObject>();
    public List<GameObject> selectableObjects = new List<GameObject>();
    public List<GameObject> EnemyObjects = new List<GameObject>();
    public GameObject myHeroClick;
    public GameObject AoeLight;
    public GameObject clickGO;
    /// <summary>
    /// Running sum of selected unit positions used to find the group centre; the order loops reset
    /// it to zero so the next order starts from nothing.
    /// </summary>
    public Vector3 total;
    /// <summary>
    /// Viewport coordinates (0 to 1) of the left-button press and release, which bound the box used
    /// by SelectUnits.
    /// </summary>
    public Vector3 mousePos1;
    public Vector3 mousePos2;


    /// <summary>
    /// Used in SpellTarget state to find UI elements under the pointer when a spell is aimed at a
    /// health bar in the selection panel.
    /// </summary>
    GraphicRaycaster _graphicRaycaster;
    PointerEventData _pointerEvent;
    EventSystem _eventSystem;




    // Use this for initialization 
    void Start()
    {

        // Ignore all this if not local player.
        if (!isLocalPlayer)
        {
            return;
        }


        // Replaces the lists, so entries added to them before Start runs are dropped for the local
        // player.
        selectedObject = new List<GameObject>();
        selectableObjects = new List<GameObject>();
        currentstate = CursorState.Normal;
        // Registers this component with the scene's selection UI and minimap so they can call back
        // into it; the lookups need objects tagged ListUI, MiniMap, AoeLight and Canvas.
        GameObject uiGO = GameObject.FindGameObjectWithTag("ListUI");
        ui_selectionRef = uiGO.GetComponent<UI_selection>();

        ui_selectionRef.clickRef = this;

        miniMapRef = GameObject.FindGameObjectWithTag("MiniMap").GetComponent<MiniMap>();
        AoeLight = GameObject.FindGameObjectWithTag("AoeLight");
        // The AOE marker starts hidden and is shown by SwitchStateSpellAoe.
        AoeLight.SetActive(false);

        miniMapRef.clikref = this;

        // For a 64 by 64 texture this gives (32, 32); integer division drops the half pixel for
        // odd sizes.
        MidSpot = new Vector2(cursorAimRed.width / 2, cursorAimRed.height / 2);

        _eventSystem = EventSystem.current;
        _graphicRaycaster = GameObject.FindGameObjectWithTag("Canvas").GetComponent<GraphicRaycaster>();
    }




    // Update is called once per frame 
    void Update()
    {
        // Ignore all this if not local player.
        if (!isLocalPlayer || Defeted)
        {
            return;
        }

        // U toggles every unit health bar through CombatSystem in any cursor state.
        if (Input.GetKeyDown(KeyCode.U))
        {
            CombatSystem.ToggleUnitHealthBar();
        }

        switch (currentstate)
        {
            case CursorState.Normal:

                RaycastHit hit;
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                // Holding left Alt with units selected shows the aim cursor, matching the
                // attack-move that Alt plus right click issues below.
                if (Input.GetKey(KeyCode.LeftAlt) && selectedObject.Count > 0)
                {
                    SetAimRed();

                }
                else
                {
                    if (Physics.Raycast(ray, out hit, float.PositiveInfinity, clickAbleLayer))
                    {

                        Health TheHealth = hit.collider.GetComponent<Health>();
                        // An enemy shows red only while something is selected, an own-team object
                        // shows green, and anything without Health shows white; an enemy with
                        // nothing selected leaves the cursor as it was.
                        if (TheHealth != null)
                        {
                            if (TheHealth.TeamH != TeamClick && selectedObject.Count > 0)
                            {
                                SetRed();
                            }
                            else if (TheHealth.TeamH == TeamClick)
                            {
                                SetGreen();
                            }
                        }
                        else
                        {
                            SetWhite();

                        }
                    }
                    else
                    {
                        SetWhite();
                    }
                }

                // Orders and new selections are skipped while the pointer is over a UI element, so
                // clicks on panels don't reach the world.
                if (!_eventSystem.IsPointerOverGameObject())
                {
                    if (Input.GetMouseButtonDown(1))
                    {



                        RaycastHit hit2;
                        Ray ray2 = Camera.main.ScreenPointToRay(Input.mousePosition);

                        // A right click on Ground moves the selection in formation: each unit goes
                        // to the hit point plus its offset from the group's average position.
                        // Units at (0,0,0) and (2,0,0) average to (1,0,0), so a click at (10,0,5)
                        // sends them to (9,0,5) and (11,0,5).
                        if ((Physics.Raycast(ray2, out hit2)) && (hit2.transform.tag == "Ground"))
                        {
                            if (selectedObject.Count > 0)
                            {
                                int count = 0;
                                foreach (GameObject unit in selectedObject)
                                {
                                    if (unit != null)
                                    {
                                        total = total + unit.transform.position;
                                        count++;
                                    }
                                }

                                // The average counts only live units, since destroyed entries are
                                // skipped in the sum.
                                Vector3 offset = total / count;

                                // With left Alt the same offsets become attack-move orders; each
                                // Unit also keeps its target in atkOrdPos or movOrdPos.
                                if (Input.GetKey(KeyCode.LeftAlt))
                                {
                                    foreach (GameObject unit in selectedObject)
                                    {
                                        if (unit != null)
                                        {
                                            Vector3 individualOffSet = unit.transform.position - offset;
                                            unit.GetComponent<Unit>().CmdAttackMoveOrder(hit2.point + individualOffSet);
                                            unit.GetComponent<Unit>().atkOrdPos = hit2.point + individualOffSet;
                                            // Cleared inside the loop, so the sum is zero before
                                            // the next order computes a centre.
                                            total = Vector3.zero;
                                        }
                                    }
                                }
                                else
                                {
                                    foreach (GameObject unit in selectedObject)
                                    {
                                        if (unit != null)
                                        {
                                            Vector3 individualOffSet = unit.transform.position - offset;

                                            unit.GetComponent<Unit>().CmdMoveOrder(hit2.point + individualOffSet);
                                            unit.GetComponent<Unit>().movOrdPos = hit2.point + individualOffSet;
                                            total = Vector3.zero;
                                        }
                                    }
                                }
                            }
                        }

                        // Separate from the ground branch: a right click on an enemy Health on the
                        // clickable layers gives every live selected unit an attack order on it.
                        if (Physics.Raycast(ray2, out hit2, float.PositiveInfinity, clickAbleLayer) && selectedObject.Count > 0)
                        {

                            Health TheHealthbar = hit2.collider.GetComponent<Health>();
                            print("Attack_rayhit");
                            if (TheHealthbar != null && TheHealthbar.TeamH != TeamClick)
                            {
                                print("Attack");
                                foreach (GameObject unit in selectedObject)
                                {
                                    if (unit != null)
                                    {
                                        unit.GetComponent<Unit>().CmdAttackOrder(TheHealthbar.gameObject);
                                    }
                                }
                            }
                        }
                    }

                    // A left press records the viewport start of a possible drag box, then selects
                    // a clicked unit or base; a press that hits nothing on the clickable layers
                    // clears the selection.
                    if (Input.GetMouseButtonDown(0))
                    {
                        canSelect = true;
                        mousePos1 = Camera.main.ScreenToViewportPoint(Input.mousePosition);

                        RaycastHit hit3;
                        Ray ray3 = Camera.main.ScreenPointToRay(Input.mousePosition);

                        if (Physics.Raycast(ray3, out hit3, float.PositiveInfinity, clickAbleLayer))
                        {

                            Unit UnitScript = hit3.collider.GetComponent<Unit>();
                            if (UnitScript != null)
                            {
                                ClickSelectUnits(UnitScript, hit3);
                                // Returning here skips the double-click timeout and the release
                                // handling for the rest of this frame.
                                return;
                            }
                            else
                            {
                                BaseSpawner BaseScript = hit3.collider.GetComponent<BaseSpawner>();
                                if (BaseScript != null)
                                {
                                    print("ClickSelectBASE");
                                    ClickSelectBASE(BaseScript, hit3);
                                }
                            }
                        }
                        else
                        {
                            ClearSelection();


                        }
                    }

                    // A pending first click expires after delay seconds, so a later click on the
                    // same object counts as a new single click.
                    if (one_click)
                    {
                        if ((Time.time - timerDbClk) > delay)
                        {
                            one_click = false;

                            clickGO = null;


                        }
                    }





                }



                // The release check sits outside the UI test, so a drag box is applied whenever
                // the press began a selection and the release point differs from the press point.
                if (Input.GetMouseButtonUp(0))
                {
                    mousePos2 = Camera.main.ScreenToViewportPoint(Input.mousePosition);
                    if (mousePos1 != mousePos2 && canSelect == true)
                    {
                        //Select Units

                        SelectUnits();
                        canSelect = false;

                        print("SelectUnits GetMouseButtonUp");

                    }

                }


                break;

            // A right click outside the UI casts the hero's Target_Ability on a Health under the
            // pointer when the team rule allows; a right click over the UI looks for a Health_Bar
            // image and casts on the object the selection panel maps it to.
            case CursorState.SpellTarget:
                //Set Cursor TO Target for current Spell
                if (isHealingSpell)
                {
                    SetAimGreen();
                }
                else
                {
                    SetAimRed();
                }

                if (Input.GetMouseButtonDown(1))
                {
                    if (!_eventSystem.IsPointerOverGameObject())
                    {

                        mousePos1 = Camera.main.ScreenToViewportPoint(Input.mousePosition);

                        RaycastHit hitSpell;
                        Ray raySpell = Camera.main.ScreenPointToRay(Input.mousePosition);

                        if (Physics.Raycast(raySpell, out hitSpell, float.PositiveInfinity, clickAbleLayer) && hitSpell.collider.GetComponent<Health>() != null)
                        {

                            Health TheHealth = hitSpell.collider.GetComponent<Health>();

                            // The ability comes from myHeroClick, so this state needs the hero to
                            // be assigned.
                            Target_Ability abilityRef = myHeroClick.GetComponent<Target_Ability>();


                            // Healing needs a friendly target other than the hero itself, while
                            // damage needs an enemy; a rejected target logs an error and keeps the
                            // SpellTarget state.
                            if (abilityRef.isHealingSpell)
                            {
                                if (TheHealth.TeamH == TeamClick && abilityRef.gameObject != TheHealth.gameObject)
                                {
                                    abilityRef.TargetSpell(hitSpell.collider.gameObject);
                                    SwitchStateNormal();
                                }
                                else
                                {
                                    Debug.LogError("Can't do spell on EnemyUnit");
                                }
                            }
                            else
                            {
                                if (TheHealth.TeamH != TeamClick)
                                {
                                    abilityRef.TargetSpell(hitSpell.collider.gameObject);
                                    SwitchStateNormal();
                                }
                                else
                                {
                                    Debug.LogError("Can't do spell on FriendlyUnit");
                                }
                            }
                        }
                        else
                        {
                            Debug.LogError("Ivalid Target");
                        }
                    }
                    else
                    {
                        // The canvas graphic raycast lists every UI element under the pointer.
                        _pointerEvent = new PointerEventData(_eventSystem);
                        _pointerEvent.position = Input.mousePosition;
                        List<RaycastResult> results = new List<RaycastResult>();
                        _graphicRaycaster.Raycast(_pointerEvent, results);

                        Target_Ability abilityRef = myHeroClick.GetComponent<Target_Ability>();

                        foreach (RaycastResult result in results)
                        {



                            Debug.Log("Hit " + result.gameObject.name);

                            // Matching is by object name, so the spell is cast for each result
                            // with that name.
                            if (result.gameObject.name == "Health_Bar")
                            {
                                Debug.LogError("SendThatShit");
                                Image go = result.gameObject.GetComponent<Image>();
                                GameObject sprt = ui_selectionRef.CheckImageInList(go);
                                Debug.LogError("punk" + sprt);
                                abilityRef.TargetSpell(sprt);

                                SwitchStateNormal();
                            }
                        }
                    }
                }

                // A left click cancels targeting without casting.
                if (Input.GetMouseButtonDown(0))
                {
                    SwitchStateNormal();
                }
                break;

            // The AOE marker follows the ground point under the pointer; a right click there casts
            // the hero's Rain_Ability at that point, a right click off the ground does nothing,
            // and a left click anywhere cancels.
            case CursorState.AOE:
                if (isHealingSpell)
                {
                    SetAimGreen();
                }
                else
                {
                    SetAimRed();
                }

                RaycastHit hitAoe;
                Ray rayAoe = Camera.main.ScreenPointToRay(Input.mousePosition);

                if ((Physics.Raycast(rayAoe, out hitAoe)) && (hitAoe.transform.tag == "Ground"))


                {
                    AoeLight.transform.position = hitAoe.point;

                    if (Input.GetMouseButtonDown(1))
                    {
                        Rain_Ability abilityRef = myHeroClick.GetComponent<Rain_Ability>();
                        abilityRef.RainSpell(hitAoe.point);

                        AoeLight.SetActive(false);
                        SwitchStateNormal();
                    }

                }


                if (Input.GetMouseButtonDown(0))
                {
                    AoeLight.SetActive(false);
                    SwitchStateNormal();
                }
                break;

        }

    }

    /// <summary>
    /// Handles a left click on a unit. For an own-team unit, left Control toggles it in or out of
    /// the selection; otherwise a first click replaces the selection and starts the double-click
    /// timer, a second click on the same non-hero unit within delay selects all of
    /// selectableObjects, and a click on a different unit replaces the selection without restarting
    /// the timer. Clicking an enemy clears the selection.
    /// </summary>
    void ClickSelectUnits(Unit UnitScript, RaycastHit rayHit)
    {
        if (UnitScript.TeamU == TeamClick)
        {
            if (Input.GetKey(KeyCode.LeftControl))
            {
                if (UnitScript.CurrentlySelected == false)
                {
                    selectedObject.Add(rayHit.collider.gameObject);

                    ui_selectionRef.AddUnitToUI(rayHit.collider.gameObject);

                    UnitScript.CurrentlySelected = true;
                    UnitScript.ClickMe();
                }
                else
                {
                    selectedObject.Remove(rayHit.collider.gameObject);

                    ui_selectionRef.RemoveUnitToUI(rayHit.collider.gameObject);

                    UnitScript.CurrentlySelected = false;
                    UnitScript.ClickMe();
                }

            }
            else
            {
                if (one_click == false)
                {
                    clickGO = null;
                    one_click = true;
                    clickGO = rayHit.collider.gameObject;
                    timerDbClk = Time.time;

                    ClearSelection();

                    selectedObject.Add(rayHit.collider.gameObject);

                    ui_selectionRef.AddUnitToUI(rayHit.collider.gameObject);

                    UnitScript.CurrentlySelected = true;
                    UnitScript.ClickMe();
                }
                else if (clickGO == rayHit.collider.gameObject)
                {
                    // A double click on the hero keeps the current selection, since SelectAllUnits
                    // runs only for non-hero units.
                    if (clickGO.GetComponent<Unit>().isHeroU == false)
                    {
                        SelectAllUnits();
                    }
                    print("Double_Click");

                }
                else
                {
                    ClearSelection();

                    selectedObject.Add(rayHit.collider.gameObject);

                    ui_selectionRef.AddUnitToUI(rayHit.collider.gameObject);

                    UnitScript.CurrentlySelected = true;
                    UnitScript.ClickMe();
                }
            }
        }
        else
        {
            ClearSelection();
        }
    }
    /// <summary>
    /// A click on an own-team base starts the double-click timer, and a second click on the same
    /// base before it expires opens the base UI and ends the pending click. Enemy bases and single
    /// clicks leave everything unchanged, including the unit selection.
    /// </summary>
    void ClickSelectBASE(BaseSpawner baseScript, RaycastHit rayHit)
    {
        if (baseScript.Team == TeamClick)
        {
            if (one_click == false)
            {
                clickGO = null;
                one_click = true;
                clickGO = rayHit.collider.gameObject;
                timerDbClk = Time.time;
            }
            else if (clickGO == rayHit.collider.gameObject)
            {

                baseScript.BaseUI_Func();
                one_click = false;

            }
        }



    }


    /// <summary>
    /// Box selection: each selectable unit's viewport position is tested against the rectangle
    /// between press and release. Without left Control the previous selection is cleared first, and
    /// destroyed entries found in selectableObjects are removed after the loop because the list
    /// can't change while it is being iterated.
    /// </summary>
    void SelectUnits()
    {
        List<GameObject> unitToRemove = new List<GameObject>();

        if (!Input.GetKey(KeyCode.LeftControl))
        {
            ClearSelection();
        }

        // Width and height turn negative when dragging left or down, for example (0.6,0.6) to
        // (0.2,0.3) gives -0.4 by -0.3; Contains with allowInverse true still accepts such boxes.
        Rect selectionBox = new Rect(mousePos1.x, mousePos1.y, mousePos2.x - mousePos1.x, mousePos2.y - mousePos1.y);

        foreach (GameObject unit in selectableObjects)
        {
            if (unit != null)
            {
                if (selectionBox.Contains(Camera.main.WorldToViewportPoint(unit.transform.position), true) && !selectedObject.Contains(unit))
                {
                    //add to List, UI, ChangeBool, Call Selec Function

                    selectedObject.Add(unit);

                    ui_selectionRef.AddUnitToUI(unit);

                    unit.GetComponent<Unit>().CurrentlySelected = true;
                    unit.GetComponent<Unit>().ClickMe();
                }
            }
            else
            {
                unitToRemove.Add(unit);
            }
        }

        // The hero is not in selectableObjects, so it is tested separately when one exists.
        if (myHeroClick)
        {
            if (selectionBox.Contains(Camera.main.WorldToViewportPoint(myHeroClick.transform.position), true) && !selectedObject.Contains(myHeroClick))
            {
                selectedObject.Add(myHeroClick);
                ui_selectionRef.AddUnitToUI(myHeroClick);
                myHeroClick.GetComponent<Unit>().CurrentlySelected = true;
                myHeroClick.GetComponent<Unit>().ClickMe();
            }
        }

        if (unitToRemove.Count > 0)
        {
            foreach (GameObject unit in unitToRemove)
            {
                selectableObjects.Remove(unit);

                ui_selectionRef.RemoveUnitToUI(unit);

            }
            unitToRemove.Clear();
        }
    }


    /// <summary>
    /// Deselects every live unit, then empties both the list and the UI panel; an empty selection
    /// is left as it is.
    /// </summary>
    void ClearSelection()
    {
        if (selectedObject.Count > 0)
        {
            foreach (GameObject unit in selectedObject)
            {
                if (unit != null)
                {
                    unit.GetComponent<Unit>().CurrentlySelected = false;
                    unit.GetComponent<Unit>().ClickMe();
                }
            }
            selectedObject.Clear();

            ui_selectionRef.ClearUnitToUI();
        }
    }

    /// <summary>
    /// Replaces the selection with every live unit in selectableObjects, which leaves out the hero.
    /// </summary>
    void SelectAllUnits()
    {
        ClearSelection();
        foreach (GameObject unit in selectableObjects)
        {
            if (unit != null)
            {
                selectedObject.Add(unit);
                unit.GetComponent<Unit>().CurrentlySelected = true;
                unit.GetComponent<Unit>().ClickMe();

                ui_selectionRef.AddUnitToUI(unit);
            }
        }
    }

    /// <summary>
    /// Sends the selection to a world point from outside Update, using the same formation offsets
    /// as a right click on the ground.
    /// </summary>
    public void ClickMoveOrder(Vector3 pos)
    {
        if (selectedObject.Count > 0)
        {
            int count = 0;
            foreach (GameObject unit in selectedObject)
            {
                if (unit != null)
                {
                    total = total + unit.transform.position;
                    count++;
                }
            }

            Vector3 offset = total / count;

            foreach (GameObject unit in selectedObject)
            {
                if (unit != null)
                {
                    Vector3 individualOffSet = unit.transform.position - offset;

                    unit.GetComponent<Unit>().CmdMoveOrder(pos + individualOffSet);
                    unit.GetComponent<Unit>().movOrdPos = pos + individualOffSet;
                    total = Vector3.zero;
                }
            }
        }
    }

    /// <summary>
    /// Same as ClickMoveOrder but issues attack-move orders and stores atkOrdPos.
    /// </summary>
    public void ClickAtkMoveOrder(Vector3 pos)
    {
        if (selectedObject.Count > 0)
        {
            int count = 0;
            foreach (GameObject unit in selectedObject)
            {
                if (unit != null)
                {
                    total = total + unit.transform.position;
                    count++;
                }
            }

            Vector3 offset = total / count;

            foreach (GameObject unit in selectedObject)
            {
                if (unit != null)
                {
                    Vector3 individualOffSet = unit.transform.position - offset;

                    unit.GetComponent<Unit>().CmdAttackMoveOrder(pos + individualOffSet);
                    unit.GetComponent<Unit>().atkOrdPos = pos + individualOffSet;
                    total = Vector3.zero;
                }
            }
        }
    }

    /// <summary>
    /// ////////////////// Cursor///////////
    /// </summary>
    

    public void SetWhite()
    {

        // Each setter passes the shared hotSpot, so with its default of zero the click point is
        // the texture's top-left corner.
        Cursor.SetCursor(cursorWhite, hotSpot, cursorMode);

    }

    public void SetGreen()
    {

        Cursor.SetCursor(cursorGreen, hotSpot, cursorMode);

    }

    public void SetRed()
    {

        Cursor.SetCursor(cursorRed, hotSpot, cursorMode);

    }

    public void SetAimRed()
    {

        Cursor.SetCursor(cursorAimRed, hotSpot, cursorMode);

    }

    public void SetAimGreen()
    {

        Cursor.SetCursor(cursorAimGreen, hotSpot, cursorMode);

    }

    /// <summary>
    /// Enters single-target aiming; the spell is cast later from myHeroClick's Target_Ability once
    /// a valid target is clicked.
    /// </summary>
    public void SwitchStateSpell(bool isHeal)
    {
        currentstate = CursorState.SpellTarget;
        isHealingSpell = isHeal;

    }

    /// <summary>
    /// Also shows the AOE marker, which Update moves to the ground under the pointer and hides
    /// again on cast or cancel.
    /// </summary>
    public void SwitchStateSpellAoe(bool isHeal)
    {
        currentstate = CursorState.AOE;
        isHealingSpell = isHeal;
        AoeLight.SetActive(true);

    }

    /// <summary>
    /// Does not hide the AOE marker, so the AOE branch hides it before calling this.
    /// </summary>
    void SwitchStateNormal()
    {
        currentstate = CursorState.Normal;

    }
}
