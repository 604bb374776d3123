/*
 * Shows the local player's spell tooltips and buff and debuff icons on screen. Update finds the
 * player object through GLOBALS.player, caches its GameAIScript and SpellGenerator, and holds
 * recent tooltip text for a short time. OnGUI runs after that lookup has succeeded. It first draws
 * four tooltip hotspots for the spells. It then walks the six buff lists in a fixed order, and
 * each icon gets a timer frame and a stack count on the same rect. Last, OnGUI copies GUI.tooltip
 * into bufferText for the next Update and draws the shared panel when some control is hovered.
 */
using UnityEngine;

/// <summary>
/// Draws the local player's spell tooltip hotspots and buff/debuff icons with timers and stacks,
/// plus one shared tooltip panel.
/// </summary>
public class BuffDisplay : MonoBehaviour
{
    /// <summary>
    /// Image drawn in each of the four spell hotspot labels in OnGUI; the hover text is what
    /// matters there.
    /// </summary>
    public Texture t = new Texture();

    /// <summary>
    /// FindTarget sets this and data together, so OnGUI checks only targetObject before it reads
    /// data's buff lists.
    /// </summary>
    GameObject targetObject;
    GameAIScript data;

    /// <summary>
    /// x is the left edge of the first buff icon; y is the distance up from the screen bottom,
    /// because OnGUI draws at Screen.height - offset.y.
    /// </summary>
    public Vector3 offset = Vector3.zero;
    /// <summary>
    /// x is the right edge of the first debuff icon, since OnGUI subtracts one iconSize; icons then
    /// step leftward from there.
    /// </summary>
    public Vector3 debuffOffset = Vector3.zero;

    /// <summary>
    /// Distance from one icon's position to the next, not the gap between icons. With offset.x 10
    /// and padding 40, the third buff starts at x = 90.
    /// </summary>
    public float padding = 0.0f;
    /// <summary>
    /// Base edge length in pixels; OnGUI enlarges it by up to 30% as a timer nears zero.
    /// </summary>
    public float iconSize = 0.0f;

    public Texture buffTexture;
    public GUIStyle buffDescStyle;
    public Texture tooltipBackground;

    /// <summary>
    /// Ordered timer frames that DrawTimer indexes by the fraction of time left; it needs at least
    /// one entry.
    /// </summary>
    public Texture[] progressLevels;
    public GUIStyle stackStyle;

    /// <summary>
    /// Looked up lazily in Update; OnGUI skips the spell hotspots while it is still null.
    /// </summary>
    private SpellGenerator spellGen;

    public Font regular;
    public Font italics;
    public Font bold;
    
	void Start()
    {
	}

    void Update()
    {
        // Retried every frame until the local player exists.
        if (targetObject == null)
            FindTarget();
        // Checked separately from targetObject so that either lookup can succeed on a later frame.
        if (spellGen == null)
        {
            GameObject p = GLOBALS.player;
            if (p != null)
            {
                spellGen = p.GetComponent<SpellGenerator>();
            }
        }

        // bufferText is last frame's GUI.tooltip. While it is non-empty, displayText follows it
        // and the counter resets. Before the first OnGUI pass it is still null, which counts as
        // non-empty here.
        if (bufferText != string.Empty)
        {
            buffer = 0;
            displayText = bufferText;
        }
        else
        {
            // Counts Updates with no hover. displayText is cleared on the 11th such Update, so
            // text outlives a hover by about ten frames.
            buffer++;
            if (buffer > 10)
                displayText = string.Empty;
        }
    }

    bool displayTooltips;
    string tooltipMessage;
    /// <summary>
    /// Written only at the end of OnGUI and read by the next Update.
    /// </summary>
    string bufferText;
    string displayText;
    /// <summary>
    /// Consecutive Update calls since the last non-empty tooltip.
    /// </summary>
    int buffer;

    /// <summary>
    /// Leaves data unchanged while no player exists, so the caller's null check on targetObject
    /// guards both fields.
    /// </summary>
    void FindTarget()
    {
        targetObject = GLOBALS.player;
        if (targetObject != null)
            data = targetObject.GetComponent<GameAIScript>();
    }

    /// <summary>
    /// Picks a progress frame in proportion to the time left. With 10 frames, 3 of 10 s left
    /// selects frame 3.
    /// </summary>
    void DrawTimer(Buff buff, int buffNumber, Rect r)
    {
        // remaining / duration below gives the fraction left; for example, 2.5 of 5 s gives 0.5.
        float duration = buff.buffDuration;
        float remaining = buff.currentTimer;

        // A timer equal to its duration takes the last frame, not one past it.
        int timeLevel = Mathf.Min(Mathf.FloorToInt((remaining / duration) * progressLevels.Length), progressLevels.Length - 1);
        // This local hides the field t, so the hotspot image is not affected.
        Texture t = progressLevels[timeLevel];
        // Drawn after the icon label on the same rect, so the frame overlays the icon.
        GUI.Label(r, t);
    }

    /// <summary>
    /// A stack count of zero draws no number.
    /// </summary>
    void DrawStacks(Buff buff, Rect r)
    {
        if (buff.numCharges != 0)
            GUI.Label(r, buff.numCharges.ToString(), stackStyle);
    }

    /// <summary>
    /// Buff icons grow rightward from offset.x and debuff icons grow leftward from debuffOffset.x.
    /// Both counters carry across all six lists, so the list order sets the icon order.
    /// </summary>
    void OnGUI()
    {
        // With no player found yet, nothing is drawn, not even tooltips.
        if (targetObject == null)
            return;
        // Returning here also hides the spell tooltips and tooltip panel while dead.
        if (targetObject.GetComponent<GameAIScript>().isDead) { return; }
        
        // Separate counters for the two sides; each list item advances only the counter of its own
        // side.
        int buffPos = 0;
        int debuffPos = 0;
        Rect buffLoc;

        // The four slots, 80 px apart, show spells 1, 2, 3 and then 0, so spells needs at least
        // four entries. Each label carries tooltip text that hovering puts into GUI.tooltip.
        if (spellGen != null)
        {
            // GetTooltip needs a non-null spell object in each slot used here.
            string Toolt1 = GetTooltip(spellGen.spells[1]);
            GUIContent tempo = new GUIContent(t, Toolt1);
            GUI.Label(new Rect(Screen.width / 2 - 140, Screen.height - 180, 60, 60), tempo);

            string Toolt2 = GetTooltip(spellGen.spells[2]);
            GUIContent tempo2 = new GUIContent(t, Toolt2);
            GUI.Label(new Rect(Screen.width / 2 - 60, Screen.height - 180, 60, 60), tempo2);

            string Toolt3 = GetTooltip(spellGen.spells[3]);
            GUIContent tempo3 = new GUIContent(t, Toolt3);
            GUI.Label(new Rect(Screen.width / 2 + 20, Screen.height - 180, 60, 60), tempo3);

            // Spell 0 goes to the rightmost slot, 80 px right of the third.
            string Toolt4 = GetTooltip(spellGen.spells[0]);
            GUIContent tempo4 = new GUIContent(t, Toolt4);
            GUI.Label(new Rect(Screen.width / 2 + 100, Screen.height - 180, 60, 60), tempo4);
        }

        // Movement effects are placed first, so they sit nearest offset.x and debuffOffset.x.
        for (int i = 0; i < data.activeMovementBuffs.Count; i++)
        {

            // The description becomes this label's tooltip, so hovering an icon fills the shared
            // panel at the end of OnGUI.
            GUIContent r = new GUIContent(data.activeMovementBuffs[i].buffTexture, data.activeMovementBuffs[i].buffDescription);
            // Once currentTimer drops below 0.3 the icon grows, up to 1.3× iconSize at 0. For
            // example, 0.1 gives 1.2×.
            float height = Mathf.Max(0.0f, 0.3f - data.activeMovementBuffs[i].currentTimer);
            // y is measured up from the screen bottom. The extra iconSize makes the first debuff
            // end at debuffOffset.x rather than start there.
            if (data.activeMovementBuffs[i].isBuff)
                buffLoc = new Rect(offset.x + padding * buffPos, Screen.height - offset.y, iconSize + (iconSize * height), iconSize + (iconSize * height));
            
            else
                buffLoc = new Rect(debuffOffset.x - (padding * debuffPos) - (iconSize), Screen.height - debuffOffset.y, iconSize + (iconSize * height), iconSize + (iconSize * height));
                
            // The rect may be up to 30% larger near expiry, but the next icon's position still
            // uses padding alone, so a growing icon can overlap its neighbour.
            GUI.Label(buffLoc, r);
            if (data.activeMovementBuffs[i].isBuff)
                DrawTimer(data.activeMovementBuffs[i], buffPos, buffLoc);
            else
                DrawTimer(data.activeMovementBuffs[i], debuffPos, buffLoc);
            
            // Stack numbers are drawn last on the rect, over both the icon and the timer frame.
            DrawStacks(data.activeMovementBuffs[i], buffLoc);

            // Done after drawing, so the first icon of each side sits at position 0.
            if (data.activeMovementBuffs[i].isBuff)
                buffPos++;
            
            else
                debuffPos++;

        }

        // Same layout as above; positions continue from where the previous lists stopped.
        for (int i = 0; i < data.activeDamageBuffs.Count; i++)
        {

            GUIContent r = new GUIContent(data.activeDamageBuffs[i].buffTexture, data.activeDamageBuffs[i].buffDescription);
            float height = Mathf.Max(0.0f, 0.3f - data.activeDamageBuffs[i].currentTimer);
            if (data.activeDamageBuffs[i].isBuff)
                buffLoc = new Rect(offset.x + padding * buffPos, Screen.height - offset.y, iconSize + (iconSize * height), iconSize + (iconSize * height));
            
            else
                buffLoc = new Rect(debuffOffset.x - (padding * debuffPos) - (iconSize), Screen.height - debuffOffset.y, iconSize + (iconSize * height), iconSize + (iconSize * height));
                
            GUI.Label(buffLoc, r);
            if (data.activeDamageBuffs[i].isBuff)
                DrawTimer(data.activeDamageBuffs[i], buffPos, buffLoc);
            
            else
                DrawTimer(data.activeDamageBuffs[i], debuffPos, buffLoc);
            
            DrawStacks(data.activeDamageBuffs[i], buffLoc);

            if (data.activeDamageBuffs[i].isBuff)
                buffPos++;
            
            else
                debuffPos++;

        }

        // Damage-taken effects follow damage effects on each side.
        for (int i = 0; i < data.activeDamageTakenBuffs.Count; i++)
        {

            GUIContent r = new GUIContent(data.activeDamageTakenBuffs[i].buffTexture, data.activeDamageTakenBuffs[i].buffDescription);
            float height = Mathf.Max(0.0f, 0.3f - data.activeDamageTakenBuffs[i].currentTimer);
            if (data.activeDamageTakenBuffs[i].isBuff)
                buffLoc = new Rect(offset.x + padding * buffPos, Screen.height - offset.y, iconSize + (iconSize * height), iconSize + (iconSize * height));
            
            else
                buffLoc = new Rect(debuffOffset.x - (padding * debuffPos) - (iconSize), Screen.height - debuffOffset.y, iconSize + (iconSize * height), iconSize + (iconSize * height));
                
            GUI.Label(buffLoc, r);
            if (data.activeDamageTakenBuffs[i].isBuff)
                DrawTimer(data.activeDamageTakenBuffs[i], buffPos, buffLoc);
            
            else
                DrawTimer(data.activeDamageTakenBuffs[i], debuffPos, buffLoc);
            
            DrawStacks(data.activeDamageTakenBuffs[i], buffLoc);

            if (data.activeDamageTakenBuffs[i].isBuff)
                buffPos++;
            
            else
                debuffPos++;

        }

        // Cooldown effects come next, continuing both counters.
        for (int i = 0; i < data.activeCooldownBuffs.Count; i++)
        {

            GUIContent r = new GUIContent(data.activeCooldownBuffs[i].buffTexture, data.activeCooldownBuffs[i].buffDescription);
            float height = Mathf.Max(0.0f, 0.3f - data.activeCooldownBuffs[i].currentTimer);
            if (data.activeCooldownBuffs[i].isBuff)
                buffLoc = new Rect(offset.x + padding * buffPos, Screen.height - offset.y, iconSize + (iconSize * height), iconSize + (iconSize * height));
            
            else
                buffLoc = new Rect(debuffOffset.x - (padding * debuffPos) - (iconSize), Screen.height - debuffOffset.y, iconSize + (iconSize * height), iconSize + (iconSize * height));
                
            GUI.Label(buffLoc, r);
            if (data.activeCooldownBuffs[i].isBuff)
                DrawTimer(data.activeCooldownBuffs[i], buffPos, buffLoc);
            
            else
                DrawTimer(data.activeCooldownBuffs[i], debuffPos, buffLoc);
            
            DrawStacks(data.activeCooldownBuffs[i], buffLoc);

            if (data.activeCooldownBuffs[i].isBuff)
                buffPos++;
            
            else
                debuffPos++;

        }

        // Shield effects come next, with the same placement rules.
        for (int i = 0; i < data.activeShieldBuffs.Count; i++)
        {

            GUIContent r = new GUIContent(data.activeShieldBuffs[i].buffTexture, data.activeShieldBuffs[i].buffDescription);
            float height = Mathf.Max(0.0f, 0.3f - data.activeShieldBuffs[i].currentTimer);
            if (data.activeShieldBuffs[i].isBuff)
                buffLoc = new Rect(offset.x + padding * buffPos, Screen.height - offset.y, iconSize + (iconSize * height), iconSize + (iconSize * height));
            
            else
                buffLoc = new Rect(debuffOffset.x - (padding * debuffPos) - (iconSize), Screen.height - debuffOffset.y, iconSize + (iconSize * height), iconSize + (iconSize * height));
                
            GUI.Label(buffLoc, r);
            if (data.activeShieldBuffs[i].isBuff)
                DrawTimer(data.activeShieldBuffs[i], buffPos, buffLoc);
            
            else
                DrawTimer(data.activeShieldBuffs[i], debuffPos, buffLoc);
            
            DrawStacks(data.activeShieldBuffs[i], buffLoc);

            if (data.activeShieldBuffs[i].isBuff)
                buffPos++;
            
            else
                debuffPos++;

        }

        // Damage-over-time entries are placed last and end up farthest from the offsets on their
        // side.
        for (int i = 0; i < data.activeDots.Count; i++)
        {

            GUIContent r = new GUIContent(data.activeDots[i].buffTexture, data.activeDots[i].buffDescription);
            float height = Mathf.Max(0.0f, 0.3f - data.activeDots[i].currentTimer);
            if (data.activeDots[i].isBuff)
                buffLoc = new Rect(offset.x + padding * buffPos, Screen.height - offset.y, iconSize + (iconSize * height), iconSize + (iconSize * height));
            
            else
                buffLoc = new Rect(debuffOffset.x - (padding * debuffPos) - (iconSize), Screen.height - debuffOffset.y, iconSize + (iconSize * height), iconSize + (iconSize * height));

            GUI.Label(buffLoc, r);
            if (data.activeDots[i].isBuff)
                DrawTimer(data.activeDots[i], buffPos, buffLoc);
            
            else
                DrawTimer(data.activeDots[i], debuffPos, buffLoc);
            
            DrawStacks(data.activeDots[i], buffLoc);

            if (data.activeDots[i].isBuff)
                buffPos++;
            
            else
                debuffPos++;

        }

        // GUI.tooltip only holds hover text from controls already drawn in this pass, so it is
        // read after every label. The panel is drawn last so it covers the icons.
        bufferText = GUI.tooltip;

        // Empty when nothing is hovered, which includes tooltips from icons with empty
        // descriptions.
        if (GUI.tooltip != string.Empty)
        {
            // The background is anchored to the bottom-right corner: 350 px from the right edge
            // and 460 px up, at a fixed 400 × 230 size.
            GUI.DrawTexture(new Rect(Screen.width - 350, Screen.height - 460, 400, 230), tooltipBackground);
            // The text box sits 80 px right of the background's left edge and 25 px below its top,
            // so the text is inset within the background.
            GUI.Label(new Rect(Screen.width - 270, Screen.height - 435, 255, 180), GUI.tooltip, buffDescStyle);
        }
    }

    /// <summary>
    /// The first matching component in this order supplies the text through its ToString. spell
    /// must not be null, and a spell with none of these components gets the error string.
    /// </summary>
    string GetTooltip(GameObject spell)
    {
        // Each branch looks up the component a second time to call its ToString, and the first hit
        // in this chain wins.
        if (spell.GetComponent<FlamethrowerAttack>() != null)
        {
            return spell.GetComponent<FlamethrowerAttack>().ToString();
        }
        else if (spell.GetComponent<MeteorAttack>() != null)
        {
            return spell.GetComponent<MeteorAttack>().ToString();
        }
        else if (spell.GetComponent<FlameShieldDefense>() != null)
        {
            return spell.GetComponent<FlameShieldDefense>().ToString();
        }
        else if (spell.GetComponent<FlameCloakDefense>() != null)
        {
            return spell.GetComponent<FlameCloakDefense>().ToString();
        }
        else if (spell.GetComponent<FlameSprintUtility>() != null)
        {
            return spell.GetComponent<FlameSprintUtility>().ToString();
        }
        else if (spell.GetComponent<FlameTrapUtility>() != null)
        {
            return spell.GetComponent<FlameTrapUtility>().ToString();
        }

        else if (spell.GetComponent<WaterShotgunAttack>() != null)
        {
            return spell.GetComponent<WaterShotgunAttack>().ToString();
        }
        else if (spell.GetComponent<HydrobeamAttack>() != null)
        {
            return spell.GetComponent<HydrobeamAttack>().ToString();
        }
        else if (spell.GetComponent<EtherealStateDefense>() != null)
        {
            return spell.GetComponent<EtherealStateDefense>().ToString();
        }
        else if (spell.GetComponent<RehydrationDefense>() != null)
        {
            return spell.GetComponent<RehydrationDefense>().ToString();
        }
        else if (spell.GetComponent<WaterJetpackUtility>() != null)
        {
            return spell.GetComponent<WaterJetpackUtility>().ToString();
        }
        else if (spell.GetComponent<WaterTrapUtility>() != null)
        {
            return spell.GetComponent<WaterTrapUtility>().ToString();
        }


        else if (spell.GetComponent<ThornAttack>() != null)
        {
            return spell.GetComponent<ThornAttack>().ToString();
        }
        else if (spell.GetComponent<PoisonBeamAttack>() != null)
        {
            return spell.GetComponent<PoisonBeamAttack>().ToString();
        }
        else if (spell.GetComponent<TreeWallDefense>() != null)
        {
            return spell.GetComponent<TreeWallDefense>().ToString();
        }
        else if (spell.GetComponent<WoodenFormDefense>() != null)
        {
            return spell.GetComponent<WoodenFormDefense>().ToString();
        }
        else if (spell.GetComponent<GrapplingVineUtility>() != null)
        {
            return spell.GetComponent<GrapplingVineUtility>().ToString();
        }
        else if (spell.GetComponent<NatureTrapUtility>() != null)
        {
            return spell.GetComponent<NatureTrapUtility>().ToString();
        }

        else if (spell.GetComponent<MeteorGeneric>() != null)
        {
            return spell.GetComponent<MeteorGeneric>().ToString();
        }
        else if (spell.GetComponent<MysticShurikenGeneric>() != null)
        {
            return spell.GetComponent<MysticShurikenGeneric>().ToString();
        }
        else if (spell.GetComponent<SnowballGeneric>() != null)
        {
            return spell.GetComponent<SnowballGeneric>().ToString();
        }
        else if (spell.GetComponent<SpikeLance>() != null)
        {
            return spell.GetComponent<SpikeLance>().ToString();
        }
        else if (spell.GetComponent<ThornBombGeneric>() != null)
        {
            return spell.GetComponent<ThornBombGeneric>().ToString();
        }
        else if (spell.GetComponent<WaterShotgunGeneric>() != null)
        {
            return spell.GetComponent<WaterShotgunGeneric>().ToString();
        }
        
        // Shown as the tooltip text for any spell object with none of the listed components.
        return "Error: Spell not recognised!";
    }
}
