/*
 * Represents one node of a map graph: a round area plus up to four corridors to neighbouring
 * circles, holding the things that stand in it. Circles start hidden. Discover fills a circle once
 * with natural and AI content paid for from its difficulty and richness budgets, shows it, and
 * starts a countdown. Update uses that countdown to hide the circle again once no things of
 * players[1] remain in it or its neighbours. AddThing and RemoveThing keep the per-player regen
 * and cooldown multipliers, the owner and the owner's summed aiValue in step with the things list,
 * and may trigger auto-spawns.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Circle : MonoBehaviour {

    public float aStarF;
    public float aStarG;
    public float aStarH;
    public Circle aStarParent;

    public GameObject visualCircle, visualConnectionRight, visualConnectionUp, visualConnectionLeft, visualConnectionDown;
    public SpriteRenderer spriteRendererCircle, spriteRendererCRight, spriteRendererCUp, spriteRendererCLeft, spriteRendererCDown;
    public Circle thisCircle;
    public Vector2 currentPos;
    public CircleBadge circleBadge;
    /// <summary>
    /// Sum of aiValue over the things that belong to owner. RefreshAIValue rebuilds it, and
    /// AddThing and RemoveThing read it to decide when ownership moves.
    /// </summary>
    public float ownerCombinedAIValue;

    private GameObject manager;
    public ManageContent manageContent;
    public GenerateMap generateMap;
    public General general;

    /// <summary>
    /// Integer flags holding 0 or 1. contentIsCreated stays 1 after the first Discover, so content
    /// is generated at most once per circle.
    /// </summary>
    public int isDiscovered, contentIsCreated;
    /// <summary>
    /// Seconds left before Update may hide the circle. The value -999 marks the countdown as off,
    /// and Update tests for exact equality with it.
    /// </summary>
    public float reUnDiscoverTimer;

    /// <summary>
    /// connectedCircleRects, connectedCircles and connectedCircleDirections are parallel lists:
    /// index i of each describes the same link, so every removal must touch all three. Directions
    /// are 0 right, 1 up, 2 left and 3 down, matching the corridor visuals in
    /// HideNonExistingConnectionVisuals.
    /// </summary>
    public List<Rect> connectedCircleRects = new List<Rect>();
    public List<Thing> things = new List<Thing>();
    public List<DeadThing> deadThings = new List<DeadThing>();
    public List<Circle> connectedCircles = new List<Circle>();
    public List<int> connectedCircleDirections = new List<int>();
    public List<Connection> connections = new List<Connection>();

    public TerrainType terrainType;
    public float difficulty;
    public float richness;
    public float poisonDurationMultiplier, poisonEffectMultiplier, burnDurationMultiplier, burnEffectMultiplier, freezeDurationMultiplier, freezeEffectMultiplier;
 
    /// <summary>
    /// Per-player multipliers indexed by player id, with one slot per entry of general.players at
    /// Awake time. Speed comes from the terrain; regen and cooldown are products of the factors of
    /// the things present.
    /// </summary>
    public List<float> realSpeedFactors = new List<float>();
    public List<float> realRegenFactors = new List<float>();
    public List<float> realCoolDownFactors = new List<float>();

    /// <summary>
    /// Set to 1 by CheckToCreateAutoSpawnThing when it spawns, and never reset here.
    /// </summary>
    public int hasBeenOwnedMyPlayer1;

    public Player owner;

    /// <summary>
    /// Caches the manager components and the child visuals by name; the lookups throw if the
    /// Manager object or a named child is absent. general.players must already be filled, because
    /// its count sizes the factor lists.
    /// </summary>
    private void Awake() {
        manager = GameObject.Find("Manager");
        manageContent = manager.GetComponent<ManageContent>();
        generateMap = manager.GetComponent<GenerateMap>();
        general = manager.GetComponent<General>();

        thisCircle = GetComponent<Circle>();
        visualCircle = transform.Find("VisualCircle").gameObject;
        visualConnectionRight = transform.Find("VisualConnectionRight").gameObject;
        visualConnectionUp = transform.Find("VisualConnectionUp").gameObject;
        visualConnectionLeft = transform.Find("VisualConnectionLeft").gameObject;
        visualConnectionDown = transform.Find("VisualConnectionDown").gameObject;

        spriteRendererCircle = visualCircle.GetComponent<SpriteRenderer>();
        spriteRendererCRight = visualConnectionRight.GetComponent<SpriteRenderer>();
        spriteRendererCUp = visualConnectionUp.GetComponent<SpriteRenderer>();
        spriteRendererCLeft = visualConnectionLeft.GetComponent<SpriteRenderer>();
        spriteRendererCDown = visualConnectionDown.GetComponent<SpriteRenderer>();
        currentPos = new Vector2(transform.position.x, transform.position.y);

        isDiscovered = 0;
        contentIsCreated = 0;
        reUnDiscoverTimer = -999;
        hasBeenOwnedMyPlayer1 = 0;

        circleBadge = null;

        for(int i = 0; i < general.players.Count; i++) {
            realSpeedFactors.Add(1);
            realRegenFactors.Add(1);
            realCoolDownFactors.Add(1);
        }
    }

    /// <summary>
    /// The owner is set to players[0] first, then the terrain recolours the visuals and resets all
    /// factors, and UnDiscover hides everything. Difficulty and richness are only stored here; they
    /// are spent later when Discover creates content.
    /// </summary>
    public void Init(TerrainType tterrainType, float tdifficulty, float trichness) {
        terrainType = tterrainType;
        richness = trichness;
        difficulty = tdifficulty;
        RefreshOwnerAndTheAIValue(general.players[0]);
        RefreshWithTerrainType();
        UnDiscover();
    }

    public void Update() {
        if(general.isPaused == 0) {
            // Counts down only while the timer is armed. When it expires, the circle stays visible
            // for another full period if players[1] has things here or in any directly connected
            // circle; otherwise the timer is switched off and the circle is hidden.
            if (reUnDiscoverTimer != -999) {
                reUnDiscoverTimer -= Time.deltaTime;
                if (reUnDiscoverTimer <= 0) {
                    if (ContainsPlayerThings(general.players[1]) == 1) {
                        reUnDiscoverTimer = general.timeBeforeCircleUnDiscoversItself;
                    }
                    else {
                        int aPlayerIsInConnectedCircles = 0;
                        foreach (Circle cCircle in connectedCircles) {
                            if (cCircle.ContainsPlayerThings(general.players[1]) == 1) {
                                aPlayerIsInConnectedCircles = 1;
                                break;
                            }
                        }

                        if (aPlayerIsInConnectedCircles == 1) {
                            reUnDiscoverTimer = general.timeBeforeCircleUnDiscoversItself;
                        }
                        else {
                            reUnDiscoverTimer = -999;
                            UnDiscover();
                        }
                    }
                }
            }
        }        
    } 

    /// <summary>
    /// Factors combine by multiplication per player: two things with circleCoolDownFactor 0.8 give
    /// 0.8 × 0.8 = 0.64. Things whose two factors are both exactly 1 are skipped, since they would
    /// change nothing. tthing.player.id must index the lists filled in Awake.
    /// </summary>
    public void AddToCircleBonuses(Thing tthing) {
        if(tthing.thingType.circleCoolDownFactor == 1.0f && tthing.thingType.circleRegenFactor == 1.0f) {
            return;
        }

        realCoolDownFactors[tthing.player.id] *= tthing.thingType.circleCoolDownFactor;
        realRegenFactors[tthing.player.id] *= tthing.thingType.circleRegenFactor;

        RoundAndCapCircleBonuses(tthing.player.id);
    }

    public void RemoveFromCircleBonuses(Thing tthing) {
        if (tthing.thingType.circleCoolDownFactor == 1.0f && tthing.thingType.circleRegenFactor == 1.0f) {
            return;
        }

        // Inverse of AddToCircleBonuses, so adding and then removing the same thing restores the
        // previous product up to float rounding.
        realCoolDownFactors[tthing.player.id] /= tthing.thingType.circleCoolDownFactor;
        realRegenFactors[tthing.player.id] /= tthing.thingType.circleRegenFactor;

        RoundAndCapCircleBonuses(tthing.player.id);
    }

    /// <summary>
    /// Repeated multiplying and dividing leaves float drift such as 0.9999999, so values within
    /// 0.001 of 1 are snapped back to exactly 1. Other values are left as they are.
    /// </summary>
    private void RoundAndCapCircleBonuses(int playerId) {
        if(Mathf.Abs(realCoolDownFactors[playerId] - 1.0f) < 0.001) {
            realCoolDownFactors[playerId] = 1.0f;
        }

        if (Mathf.Abs(realRegenFactors[playerId] - 1.0f) < 0.001) {
            realRegenFactors[playerId] = 1.0f;
        }
    }

    /// <summary>
    /// Called after all corridor visuals have been switched on; each direction with no entry in
    /// connectedCircleDirections then has its corridor sprite hidden.
    /// </summary>
    public void HideNonExistingConnectionVisuals() {
        if(ConnectionInDirectionExists(0) == 0) {
            visualConnectionRight.SetActive(false);
        }

        if (ConnectionInDirectionExists(1) == 0) {
            visualConnectionUp.SetActive(false);
        }

        if (ConnectionInDirectionExists(2) == 0) {
            visualConnectionLeft.SetActive(false);
        }

        if (ConnectionInDirectionExists(3) == 0) {
            visualConnectionDown.SetActive(false);
        }
    }

    /// <summary>
    /// Besides recolouring, this overwrites every player's factors: speed becomes the terrain's
    /// speedFactor, and regen and cooldown become 1. Bonuses from things already in the circle are
    /// dropped until they are added again.
    /// </summary>
    public void RefreshWithTerrainType() {
        spriteRendererCircle.color = terrainType.color;
        spriteRendererCRight.color = terrainType.color;
        spriteRendererCUp.color = terrainType.color;
        spriteRendererCLeft.color = terrainType.color;
        spriteRendererCDown.color = terrainType.color;

        for (int i = 0; i < general.players.Count; i++) {
            realSpeedFactors[i] = terrainType.speedFactor;
            realRegenFactors[i] = 1.0f;
            realCoolDownFactors[i] = 1.0f;
        }
    }

    /// <summary>
    /// Linear scan of the direction list. It returns 1 on the first match, and 0 if there is none
    /// or the circle has no links.
    /// </summary>
    public int ConnectionInDirectionExists(int tdirection) {
        for(int i = 0; i < connectedCircles.Count; i++) {
            if(connectedCircleDirections[i] == tdirection) {
                return 1;
            }
        }

        return 0;
    }

    /// <summary>
    /// A point counts as inside when it lies within half the circle size minus padding of the
    /// centre, or inside any corridor rect; padding only shrinks the round part. Example: size 10
    /// and padding 1 give radius 4.
    /// </summary>
    public int PointIsInCircle(float xx, float yy, float padding) {
        Vector2 checkPoint = new Vector2(xx, yy);
        if(Vector2.Distance(checkPoint, currentPos) <= ((general.circleSizeInNodes/2)-padding)) {
            return 1;
        }

        foreach(Rect cRect in connectedCircleRects) {
            if(cRect.Contains(checkPoint)) {
                return 1;
            }
        }
        return 0;
    }
        
    /// <summary>
    /// Checks this circle first, then each direct neighbour with the same padding. It never looks
    /// further than one link away.
    /// </summary>
    public int PointIsInCircleOrConnectedCircles(float xx, float yy, float padding) {
        if (PointIsInCircle(xx, yy, padding) == 1) {
            return 1;
        }

        foreach (Circle cCircle in connectedCircles) {
            if(cCircle.PointIsInCircle(xx, yy, padding) == 1) {
                return 1;
            }
        }

        return 0;
    }
            
    /// <summary>
    /// Removes the link on both sides: first this circle from the neighbour's three lists, then the
    /// neighbour from this circle's lists, each at the matching index so the parallel lists stay
    /// aligned. Only the first matching entry is removed on each side, and tnr must be a valid
    /// index into connectedCircles.
    /// </summary>
    public void DisconnectFromConnectedCircleNr(int tnr) {
        Circle clickedCircle = connectedCircles[tnr];

        for (int i = 0; i < clickedCircle.connectedCircles.Count; i++) {
            if (clickedCircle.connectedCircles[i] == thisCircle) {
                clickedCircle.connectedCircles.RemoveAt(i);
                clickedCircle.connectedCircleDirections.RemoveAt(i);
                clickedCircle.connectedCircleRects.RemoveAt(i);
                break;
            }
        }

        for (int i = 0; i < connectedCircles.Count; i++) {
            if (connectedCircles[i] == clickedCircle) {
                connectedCircles.RemoveAt(i);
                connectedCircleDirections.RemoveAt(i);
                connectedCircleRects.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// Only cuts a link while more than minNrOfConnections remain. Random.Range with int arguments
    /// excludes the maximum, so passing the count draws over every link.
    /// </summary>
    public void DisconnectARandomConnection(int minNrOfConnections) {
        if (connectedCircles.Count > minNrOfConnections) {
            int nrOfTheConnectionToBeCut = Mathf.RoundToInt(Random.Range(0, connectedCircles.Count));
            DisconnectFromConnectedCircleNr(nrOfTheConnectionToBeCut);
        }
    }

    /// <summary>
    /// With ignoreThatItsDiscovered at 0, a second call returns early; passing 1 reruns the reveal.
    /// Content generation is still guarded by contentIsCreated, so it happens at most once. Natural
    /// content goes to players[0] and AI content to players[2].
    /// </summary>
    public void Discover(int ignoreThatItsDiscovered) {
        if (isDiscovered == 1 && ignoreThatItsDiscovered == 0) {
            return;
        }

        if (contentIsCreated == 0) {
            CreateCircleNaturalContent();
            CreateCircleAIContent(2);            
            contentIsCreated = 1;
        }

        isDiscovered = 1;
        // Arms the countdown that Update uses to hide the circle again.
        reUnDiscoverTimer = general.timeBeforeCircleUnDiscoversItself;

        ShowVisualsOfCirclesAndCircleThings();

        // A badge is created only when none is referenced.
        if(circleBadge == null) {
            circleBadge = general.manageUI.CreateCircleBadge(thisCircle);
        }

        if(general.bossCircle == thisCircle) {
            Debug.Log("Bosscircle discovered, difficulty: " + thisCircle.difficulty);
        }
    }

    /// <summary>
    /// Turns all four corridor sprites on and then hides those without a neighbour. Live things,
    /// dead things and things attached to connections are shown too.
    /// </summary>
    public void ShowVisualsOfCirclesAndCircleThings() {
        visualCircle.SetActive(true);
        visualConnectionRight.SetActive(true);
        visualConnectionUp.SetActive(true);
        visualConnectionLeft.SetActive(true);
        visualConnectionDown.SetActive(true);
        HideNonExistingConnectionVisuals();

        foreach (Thing cThing in things) {
            cThing.ShowVisual();
        }

        foreach (DeadThing cThing in deadThings) {
            cThing.ShowVisual();
        }

        foreach (Connection cConnection in connections) {
            if(cConnection.thing != null) {
                cConnection.thing.ShowVisual();
            }            
        }
    }

    /// <summary>
    /// Reverses the show step, then runs a loss check through general and removes the badge. Called
    /// by Init, and by Update when the countdown runs out.
    /// </summary>
    public void UnDiscover() {
        isDiscovered = 0;
        visualCircle.SetActive(false);
        visualConnectionRight.SetActive(false);
        visualConnectionUp.SetActive(false);
        visualConnectionLeft.SetActive(false);
        visualConnectionDown.SetActive(false);

        foreach (Thing cThing in things) {
            cThing.HideVisual();
        }

        foreach (DeadThing cThing in deadThings) {
            cThing.HideVisual();
        }

        foreach (Connection cConnection in connections) {
            if (cConnection.thing != null) {
                cConnection.thing.HideVisual();
            }
        }

        general.CheckLossCondition();

        if (circleBadge != null) {
            circleBadge.Destroy();
        }
    }

    public int HasPlayersThings(Player tplayer) {
        foreach(Thing cThing in things) {
            if(cThing.player == tplayer) {
                return 1;
            }
        }

        return 0;
    }

    /// <summary>
    /// Returns the first hostile mobile or building closer than tdistance to the connection, in
    /// list order rather than the nearest one; returns null if there is none.
    /// </summary>
    public Thing HostileMobilesAndBuildingsNearConnection(Player myPlayer, Connection tconnection, float tdistance) {
        foreach (Thing cThing in things) {
            if(cThing.thingType.isMobile == 1 || cThing.thingType.isBuilding == 1) {
                if(cThing.player != myPlayer) {
                    if(Vector2.Distance(cThing.currentPos, tconnection.currentPos) < tdistance) {
                        return cThing;
                    }
                }
            }            
        }
        return null;
    }

    /// <summary>
    /// A non-dummy thing of any other player counts as hostile if it can attack or can be attacked.
    /// The method returns 1 only when no such thing is present.
    /// </summary>
    public int HasNoHostiles(Player myPlayer) {
        foreach (Thing cThing in things) {
            if(cThing.thingType.isDummy == 0) {
                if (cThing.player != myPlayer) {
                    if (cThing.thingType.canAttack == 1) {
                        return 0;
                    }
                    if (cThing.thingType.canBeAttacked == 1) {
                        return 0;
                    }
                }
            }            
        }
        return 1;
    }

    /// <summary>
    /// Extends the same test over direct neighbours; a hostile in any of them also yields 0.
    /// </summary>
    public int HasNoHostilesAlsoInConnectedCircles(Player myPlayer) {
        if (HasNoHostiles(myPlayer) == 0) {
            return 0;
        }

        foreach (Circle cCircle in connectedCircles) {
            if (cCircle.HasNoHostiles(myPlayer) == 0) {
                return 0;
            }
        }

        return 1;
    }

    public int HasThingOfPlayer(ThingType tthingType, Player tplayer) {
        foreach (Thing cThing in things) {
            if (cThing.player == tplayer) {
                if(cThing.thingType == tthingType) {
                    return 1;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Walks the terrain's thing types in order, spending two budgets. A type is used only if both
    /// remaining budgets cover one copy when the type is reached; inside its count loop, only the
    /// difficulty budget is checked again. Whatever budget survives all types becomes XP for
    /// players[0].
    /// </summary>
    public void CreateCircleNaturalContent() {
        float tmpDifficultyBudget = difficulty;
        float tmpRichnessBudget = richness;

        for (int i = 0; i < terrainType.thingTypes.Count; i++) {
            if(tmpDifficultyBudget >= terrainType.thingTypes[i].aiValue && tmpRichnessBudget >= terrainType.thingTypes[i].richnessValue) {
                // The boss circle always gets the maximum count of each affordable type.
                int tmpCount = Mathf.RoundToInt(Random.Range(terrainType.thingTypeCountMin[i], terrainType.thingTypeCountMax[i]));
                if(thisCircle == general.bossCircle) {
                    tmpCount = Mathf.RoundToInt(terrainType.thingTypeCountMax[i]);
                }

                for(int c = 0; c < tmpCount; c++) {
                    generateMap.CreateThing(transform.position.x, transform.position.y, terrainType.thingTypes[i], thisCircle, general.players[0], null, 0);
                    tmpDifficultyBudget -= terrainType.thingTypes[i].aiValue;
                    tmpRichnessBudget -= terrainType.thingTypes[i].richnessValue;

                    // Example: difficulty 10, aiValue 4 and count 3 leave 6, then 2, then -2, and
                    // the method returns at once. Returning here skips the XP step.
                    if(tmpDifficultyBudget <= 0) {
                        return;
                    }
                }

            }
        }      

        ShareXpToCircleContent(general.players[0], tmpDifficultyBudget);
    }

    /// <summary>
    /// Only terrain that allows it gets AI content. Five fixed thing types are tried in turn, each
    /// with its own chance (Random.value above 0.3 or 0.4, so about 70% or 60%), and always on the
    /// boss circle. Counts come from the int form of Random.Range, so they run 0 to 4 or 0 to 2.
    /// Each copy is created only if the shared difficulty budget still covers its aiValue; skipped
    /// copies cost nothing.
    /// </summary>
    public void CreateCircleAIContent(int circlePlayerId) {
        if (terrainType.canBeAiStart == 1) {
            float tmpDifficultyBudget = difficulty;
            int tmpThingNr;
            int tmpCount;
            int c;

            if (Random.value > 0.3f || thisCircle == general.bossCircle) {
                tmpThingNr = 7;
                tmpCount = Mathf.RoundToInt(Random.Range(0, 5));
                for (c = 0; c < tmpCount; c++) {
                    if(tmpDifficultyBudget >= manageContent.thingTypes[tmpThingNr].aiValue) {
                        generateMap.CreateThing(transform.position.x, transform.position.y, manageContent.thingTypes[tmpThingNr], thisCircle, general.players[circlePlayerId], null, 0);
                        tmpDifficultyBudget -= manageContent.thingTypes[tmpThingNr].aiValue;
                    }
                }
            }            

            if (Random.value > 0.3f || thisCircle == general.bossCircle) {
                tmpThingNr = 14;
                tmpCount = Mathf.RoundToInt(Random.Range(0, 5));
                for (c = 0; c < tmpCount; c++) {
                    if (tmpDifficultyBudget >= manageContent.thingTypes[tmpThingNr].aiValue) {
                        generateMap.CreateThing(transform.position.x, transform.position.y, manageContent.thingTypes[tmpThingNr], thisCircle, general.players[circlePlayerId], null, 0);
                        tmpDifficultyBudget -= manageContent.thingTypes[tmpThingNr].aiValue;
                    }
                }
            }

            if (Random.value > 0.3f || thisCircle == general.bossCircle) {
                tmpThingNr = 9;
                tmpCount = Mathf.RoundToInt(Random.Range(0, 5));
                for (c = 0; c < tmpCount; c++) {
                    if (tmpDifficultyBudget >= manageContent.thingTypes[tmpThingNr].aiValue) {
                        generateMap.CreateThing(transform.position.x, transform.position.y, manageContent.thingTypes[tmpThingNr], thisCircle, general.players[circlePlayerId], null, 0);
                        tmpDifficultyBudget -= manageContent.thingTypes[tmpThingNr].aiValue;
                    }
                }
            }

            if (Random.value > 0.4f || thisCircle == general.bossCircle) {
                tmpThingNr = 42;
                tmpCount = Mathf.RoundToInt(Random.Range(0, 3));
                for (c = 0; c < tmpCount; c++) {
                    if (tmpDifficultyBudget >= manageContent.thingTypes[tmpThingNr].aiValue) {
                        generateMap.CreateThing(transform.position.x, transform.position.y, manageContent.thingTypes[tmpThingNr], thisCircle, general.players[circlePlayerId], null, 0);
                        tmpDifficultyBudget -= manageContent.thingTypes[tmpThingNr].aiValue;
                    }
                }
            }

            if (Random.value > 0.4f || thisCircle == general.bossCircle) {
                tmpThingNr = 43;
                tmpCount = Mathf.RoundToInt(Random.Range(0, 3));
                for (c = 0; c < tmpCount; c++) {
                    if (tmpDifficultyBudget >= manageContent.thingTypes[tmpThingNr].aiValue) {
                        generateMap.CreateThing(transform.position.x, transform.position.y, manageContent.thingTypes[tmpThingNr], thisCircle, general.players[circlePlayerId], null, 0);
                        tmpDifficultyBudget -= manageContent.thingTypes[tmpThingNr].aiValue;
                    }
                }
            }            

            // Leftover budget turns into XP. The owner is then set to this player even if nothing
            // was spawned; in that case the summed value is 0, and the next AddThing from another
            // player can take ownership.
            ShareXpToCircleContent(general.players[circlePlayerId], tmpDifficultyBudget);
            RefreshOwnerAndTheAIValue(general.players[circlePlayerId]);
        }
    }

    /// <summary>
    /// Each round spends 50 of the budget and gives 100 XP to a random thing of tplayer that has a
    /// next level. Example: budget 120 runs three rounds (70, 20, -30) and gives 300 XP. A thing
    /// whose GainXp returns 1 leaves the pool. When the pool empties it is rebuilt from things, and
    /// the loop stops if it is still empty. The budget falls every round, so the loop always ends.
    /// </summary>
    public void ShareXpToCircleContent(Player tplayer, float aiValueBudget) {
        if(aiValueBudget <= 0) {
            return;
        }

        List<Thing> thingsOfPlayer = new List<Thing>();
        foreach (Thing t in things) {
            if (t.player == tplayer && t.thingType.nextLevelThingType != null) {
                thingsOfPlayer.Add(t);
            }
        }

        if(thingsOfPlayer.Count > 0) {

            while(aiValueBudget > 0) {
                aiValueBudget -= 50;

                // The int form of Random.Range excludes the upper bound, so this is always a valid
                // index.
                int firstRandom = Mathf.RoundToInt(Random.Range(0, thingsOfPlayer.Count));
                Thing t = thingsOfPlayer[firstRandom];

                int giftReceived = t.GainXp(100);

                if (giftReceived == 1) {
                    thingsOfPlayer.RemoveAt(firstRandom);
                }               

                if (thingsOfPlayer.Count <= 0) {
                    foreach (Thing tt in things) {
                        if (tt.player == tplayer && tt.thingType.nextLevelThingType != null) {
                            thingsOfPlayer.Add(tt);
                        }
                    }

                    if(thingsOfPlayer.Count <= 0) {
                        break;
                    }
                }
            }           
        }
    }

    /// <summary>
    /// Candidates are collected first because destroying a thing removes it from things, which
    /// would break a foreach over that list.
    /// </summary>
    public void RemoveHostiles() {
        List<Thing> thingsToDestroy = new List<Thing>();
        foreach (Thing t in things) {
            if (t.thingType.isDummy == 0) {
                if (t.CanBeFoughtByPlayer(general.players[1]) == 1) {
                    thingsToDestroy.Add(t);
                }
            }
        }

        for (int i = 0; i < thingsToDestroy.Count; i++) {
            thingsToDestroy[i].DestroySimple();
        }
    }

    public int ContainsPlayerThings(Player tplayer) {
        foreach (Thing t in things) {
            if (t.player == tplayer) {
                return 1;
            }            
        }
        return 0;
    }

    public int ContainsPlayerThingsOfType(Player tplayer, ThingType ttype) {
        foreach (Thing t in things) {
            if (t.player == tplayer) {
                if(t.thingType == ttype) {
                    return 1;
                }                
            }
        }
        return 0;
    }

    public int ContainsHostilesToPlayer(Player tplayer) {
        foreach (Thing t in things) {
            if(t.thingType.isDummy == 0) {
                if (t.CanBeFoughtByPlayer(tplayer) == 1) {
                    return 1;
                }
            }            
        }
        return 0;
    }

    public int ContainsAutoSpawnThings(Player tplayer) {
        foreach (Thing t in things) {
            if (t.player == tplayer) {
                if(t.thingType.isAutoSpawnThing == 1) {
                    return 1;
                }
            }
        }
        return 0;
    }

    public int ContainsBuilding(Player tplayer) {
        foreach (Thing t in things) {
            if (t.player == tplayer) {
                if (t.thingType.isBuilding == 1) {
                    return 1;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// DestroySimple removes each thing from the list, so the first one is taken until none is left.
    /// </summary>
    public void WipeOutEverything() {
        while(things.Count > 0) {            
            things[0].DestroySimple();            
        }
    }

    public void RefreshOwnerAndTheAIValue(Player towner) {
        owner = towner;
        RefreshAIValue();
    }

    /// <summary>
    /// Recomputed from scratch rather than adjusted, so it stays correct after the owner changes.
    /// The badge is refreshed so it shows the new value.
    /// </summary>
    public void RefreshAIValue() {
        ownerCombinedAIValue = 0;
        foreach(Thing t in things) {
            if(t.player == owner) {
                ownerCombinedAIValue = ownerCombinedAIValue + t.thingType.aiValue;
            }
        }

        if(circleBadge != null) {
            circleBadge.RefreshInfo();
        }
    }

    /// <summary>
    /// Ownership passes to the newcomer's player only when the current owner holds no value here (a
    /// sum at or below 0). Adding a thing of players[1] may trigger an auto-spawn. The final
    /// refresh recounts the owner's value, including the new thing.
    /// </summary>
    public void AddThing(Thing tthing) {
        things.Add(tthing);
        AddToCircleBonuses(tthing);

        if(owner != tthing.player) {
            if(ownerCombinedAIValue <= 0) {
                RefreshOwnerAndTheAIValue(tthing.player);
            }            
        }

        if (tthing.player == general.players[1]) {
            CheckToCreateAutoSpawnThing(general.players[1]);
        }

        RefreshAIValue();
    }

    /// <summary>
    /// ownerCombinedAIValue still holds the sum from before the removal, so comparing it with the
    /// removed thing's aiValue asks whether the owner has anything of value left. Example: with sum
    /// 5 and removed aiValue 5, 5 &lt;= 5 holds, so ownership moves to the first remaining thing of
    /// another player with aiValue above 0. If there is no such thing, the owner stays.
    /// </summary>
    public void RemoveThing(Thing tthing) {
        things.Remove(tthing);
        RemoveFromCircleBonuses(tthing);

        if(owner == tthing.player) {        
            if(ownerCombinedAIValue <= tthing.thingType.aiValue) {
                foreach(Thing t in things) {
                    if(owner != t.player) {
                        if(t.thingType.aiValue > 0) {
                            RefreshOwnerAndTheAIValue(t.player);
                            break;
                        }                        
                    }
                }
            }
        }

        // Losing a thing of another player may remove the last hostile, which lets players[1]
        // receive its auto-spawn thing.
        if (tthing.player != general.players[1]) {
            CheckToCreateAutoSpawnThing(general.players[1]);
        }

        RefreshAIValue();
    }

    private void CheckToChangeOwner(Thing tthing) {
        
    }

    /// <summary>
    /// Skipped while a save is loading. A spawn happens only when the player has things here, faces
    /// no hostiles and has no auto-spawn thing yet.
    /// </summary>
    public void CheckToCreateAutoSpawnThing(Player receivingPlayer) {
        if (general.saving.loadingIsInProgress == 1) {
            return;
        }

        if (ContainsPlayerThings(receivingPlayer) == 1 && ContainsHostilesToPlayer(receivingPlayer) == 0 && ContainsAutoSpawnThings(receivingPlayer) == 0) {
            hasBeenOwnedMyPlayer1 = 1;

            generateMap.CreateThing(currentPos.x, currentPos.y, manageContent.thingTypes[23], thisCircle, receivingPlayer, null, 0);

            if (receivingPlayer == general.players[1]) {
                // For players[1], a second thing type is also placed, but only if it has been
                // built somewhere in this map and the circle has none of it.
                if (manageContent.thingTypes[2].hasBeenBuiltInThisMap == 1 && ContainsPlayerThingsOfType(receivingPlayer, manageContent.thingTypes[2]) == 0) {
                    generateMap.CreateThing(currentPos.x, currentPos.y, manageContent.thingTypes[2], thisCircle, receivingPlayer, null, 0);
                }
            }
        }        
    }
}
