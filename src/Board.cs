/*
 * Models one grid puzzle level as three maps keyed by cell: objects standing on cells, floor tiles
 * such as belts, tubes and button plates, and goal buttons with whether a box covers them. Each
 * turn, Update gathers every move into one list of MoveInfo entries. It takes the player's step,
 * jump or machine use first, then active belts, then awake dummies, and each later source skips
 * cells an earlier move already claims. Change applies the whole list in one pass, and
 * UpdateStatic then settles lava, force fields and the win flag. Push builds chains of moves that
 * are kept only when the whole chain can move, and Activate turns the parts around a machine into
 * effects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

public class Board
{
    /// <summary>
    /// Objects on the board; a cell is on the board exactly when it has a key here.
    /// </summary>
    Dictionary<Vector2, TileC> tileCs = new Dictionary<Vector2, TileC>();
    /// <summary>
    /// Floor layer under the objects, holding belts, tubes, lava, button plates and lowered force
    /// fields.
    /// </summary>
    Dictionary<Vector2, TileC> floors = new Dictionary<Vector2, TileC>();
    /// <summary>
    /// Goal buttons, each mapped to whether a box stood on it at the last UpdateStatic.
    /// </summary>
    Dictionary<Vector2, bool> buttons = new Dictionary<Vector2, bool>();

    /// <summary>
    /// Passed to G.Reset along with this board.
    /// </summary>
    public Controller MyC;

    /// <summary>
    /// Every TileC is copied through its own Clone and the button flags are copied, so changes to
    /// tiles in the copy leave this board's tiles alone. MyC is shared, and Over is not copied, so
    /// the copy starts as not over.
    /// </summary>
    public Board Clone()
    {
        return new Board()
        {
            MyC = MyC,
            tileCs = tileCs.Select(x=>new KeyValuePair<Vector2, TileC> (x.Key, x.Value.Clone())).ToDictionary(x=>x.Key,x=>x.Value),
            floors = floors.Select(x => new KeyValuePair<Vector2, TileC>(x.Key, x.Value.Clone())).ToDictionary(x => x.Key, x => x.Value),
            buttons = buttons.Select(x => new KeyValuePair<Vector2, bool>(x.Key, x.Value)).ToDictionary(x => x.Key, x => x.Value),
            NextIsTeleport = NextIsTeleport,     Insulated = Insulated
        };
    }
    /// <summary>
    /// Scans every cell for a Robot and returns the first one found, throwing when there is none.
    /// PlayerPos calls this on each read, so every use is a full scan that sees the latest Set
    /// calls.
    /// </summary>
    public Vector2 GetPP()
    {
        foreach (Vector2 c in AllPos())
        {
            if (Get(c).T == TileT.Robot) { return c; }
        }
        throw new Exception("no robot");
    }
    public Vector2 PlayerPos { get
            {
                return GetPP();
            } }
    public TileC GetPlayer()
    {
        return tileCs[PlayerPos];
    }
    /// <summary>
    /// Null removes an existing floor entry, after which GetFloor reads that cell as TileC.Empty;
    /// any other value adds or replaces the entry.
    /// </summary>
    public void SetFloor(Vector2 pos, TileC c)
    {
        if(c==null && floors.ContainsKey(pos))
        {
            floors.Remove(pos); return;
        }
        floors[pos] = c;
    }
    public TileC GetFloor(Vector2 pos)
    {
        if(!InsideFloor(pos))
        {
            return TileC.Empty;
        }
        return floors[pos];
    }
    /// <summary>
    /// Null removes an existing cell, which also takes it off the board for Inside; any other value
    /// adds or replaces it.
    /// </summary>
    public void Set(Vector2 pos, TileC c)
    {
        if (c == null && tileCs.ContainsKey(pos))
        {
            tileCs.Remove(pos); return;
        }
        tileCs[pos] = c;
    }
    /// <summary>
    /// Cells with no entry read as TileC.Empty, so neighbors past the edge can be probed without a
    /// key check.
    /// </summary>
    public TileC Get(Vector2 pos)
    {
        if (!Inside(pos)) { return TileC.Empty; }
        return tileCs[pos];
    }
    public bool Inside(Vector2 pos)
    {
        return tileCs.ContainsKey(pos);
    }
    public bool InsideFloor(Vector2 pos)
    {
        return floors.ContainsKey(pos);
    }
    /// <summary>
    /// Applies a turn's moves together. Targets are read into o before anything is written, so a
    /// chain never reads a cell it has already overwritten. Example: the robot at A pushes a box at
    /// B toward C, so r holds A→B then B→C and o holds B's box. The first move finds A not in o,
    /// writes the robot to B and clears A. The second finds B in o, so the box read earlier goes to
    /// C and B keeps the robot.
    /// </summary>
    private void Change(List <MoveInfo> r)
    {
        Dictionary<Vector2, TileC> o = new Dictionary<Vector2, TileC>();
        foreach(Vector2 v in r.Select(x=>x.T))
        {
            if (Inside(v))
            {
                o.Add(v, Get(v));
            }
        }
        for (int i = 0; i <r.Count; i++)
        {
            TileC c;
            // A source that is also some move's target is not cleared, because that other move
            // refills it.
            if (o.ContainsKey(r[i].F))
            {
                c = o[r[i].F];
                Set(r[i].T, c);
            }
            else
            {
                c = Get(r[i].F);
                Set(r[i].T, c);
                Set(r[i].F, null);
            }
        }
    }
    /// <summary>
    /// When true, standing on lava no longer resets the level; set by the two-controls-plus-chip
    /// recipe.
    /// </summary>
    public bool Insulated { get; set; }
    /// <summary>
    /// Set by the three-chip recipe; the next Update tries a two-cell jump instead of a step, and
    /// the flag stays set until a jump lands.
    /// </summary>
    public bool NextIsTeleport { get; set; }
    /// <summary>
    /// Set once every goal button holds a box; nothing here sets it back to false.
    /// </summary>
    public bool Over { get; private set; }

    /// <summary>
    /// Uses the machine at p. Its four neighbors are read, robots, boxes and walls are dropped, and
    /// the effect is picked from how many part tiles remain, one to three, and of which kinds.
    /// Effects that move things append to r, so Update applies them with everything else. Other
    /// effects change tiles, flags or belts at once.
    /// </summary>
    private void Activate(Vector2 p, ref List<MoveInfo> r)
    {
        if(Get(p).T == TileT.Machine)
        {
            var l = new Dictionary<Vector2, TileC> { [Vector2.left] = Get(p + Vector2.left),
                [Vector2.down] = Get(p + Vector2.down),
                [Vector2.right] = Get(p + Vector2.right),
                [Vector2.up] = Get(p + Vector2.up)}.Where(x=> 
                x.Value.T != TileT.Robot && x.Value.T != TileT.Box && x.Value.T != TileT.Wall).ToList();
            // Empty sides are kept apart because several recipes aim at the empty side.
            var non_null_list = l.Where(x => x.Value.T!= TileT.Null).ToList();
            var nulls = l.Where(x => x.Value.T == TileT.Null).ToList();

            var has_chip = non_null_list.Where(x => x.Value.T == TileT.MovePart).ToList();
            var has_control = non_null_list.Where(x => x.Value.T == TileT.ControlPart).ToList();
            var has_battery = non_null_list.Where(x => x.Value.T == TileT.Battery).ToList();
            if (non_null_list.Count == 1)
            {

                KeyValuePair<Vector2, TileC> c0 = non_null_list.First();
                if (c0.Value.T==TileT.ControlPart)
                {
                    List<KeyValuePair<Vector2, TileC>> g;
                    // A single control part selects the dummy nearest the machine among those
                    // strictly on that side of it.
                    if(c0.Key == Vector2.up)
                    {
                        g = tileCs.Where(item => item.Key.y > p.y && item.Value.T == TileT.Dummy).ToList();
                    }
                    else if(c0.Key == Vector2.down)
                    {
                        g = tileCs.Where(item => item.Key.y < p.y && item.Value.T == TileT.Dummy).ToList();
                    }
                    else if (c0.Key == Vector2.right)
                    {
                        g = tileCs.Where(item => item.Key.x > p.x && item.Value.T == TileT.Dummy).ToList();
                    }
                    else
                    {
                        g = tileCs.Where(item => item.Key.x < p.x && item.Value.T == TileT.Dummy).ToList();
                    }
                    // Starts at infinity so the first qualifying dummy is always closer.
                    Vector2 nearest = Vector2.positiveInfinity;
                    foreach (KeyValuePair<Vector2, TileC> dummy in g)
                    {
                        if((p - dummy.Key).sqrMagnitude < (p - nearest).sqrMagnitude)
                        {
                            nearest = dummy.Key;
                        }
                    }
                    // If no dummy qualifies, nearest stays at positiveInfinity and nothing wakes.
                    if (Inside(nearest))
                    {
                        // The dummy is replaced by a fresh TileC built from its GameObject with
                        // Active set, which Update's dummy pass needs before it moves it.
                        TileC newTC = new TileC(Get(nearest).G);
                        newTC.Active = true;

                        Set(nearest, newTC);
                    }
                }
                else if(c0.Value.T== TileT.Battery)
                {
                    G.Reset(this, MyC);
                }
                else if(c0.Value.T == TileT.MovePart)
                {
                    // Pushes the machine itself away from the chip, starting at p. The chip is
                    // used up only if that push added moves, and Destroy also removes its cell
                    // from the board.
                    int start = r.Count;
                    Push(p, -c0.Key, ref r);
                    if (r.Count-start> 0)
                    {
                        Destroy(p + c0.Key);
                    }
                }
                else
                {
                    // Any other single part, such as scrap, only tints the player cyan for 0.1875
                    // seconds.
                    GetPlayer().C.ChangeColorFor(Color.cyan, 0.1875f);
                }
                //Power a thing
            }
            else if(non_null_list.Count == 2)
            {
                var n0 = non_null_list[0];
                var n1 = non_null_list[1];
                if (n0.Value.T == TileT.Scrap && n1.Value.T == TileT.Scrap && non_null_list.Any(x => x.Key == p - PlayerPos))
                {
                    // Two scraps merge: the one opposite the player becomes a move part, the other
                    // is removed. With neither opposite, no recipe matches.
                    var to_push = non_null_list.First(x => x.Key == p - PlayerPos);
                    var to_not = non_null_list.First(x => x.Key != p - PlayerPos);
                    Destroy(p + to_not.Key);
                    // The component is switched first, and then the cell gets a new TileC from the
                    // same GameObject, so the stored tile is rebuilt after the change.
                    Get(p+to_push.Key).C.Change(TileT.MovePart);
                    Set(p + to_push.Key, new TileC(Get(p + to_push.Key).G));
                }
                else if (has_chip.Count == 2)//Double Chip
                {
                    // With two parts and the player, at most one side is empty; its cell two steps
                    // away must also be empty. With no empty side the key is zero, which reads the
                    // machine's own cell, so nothing moves.
                    var emptySide = nulls.FirstOrDefault(x => x.Value.T == TileT.Null);
                    if (Get(p+(2*emptySide.Key)).T == TileT.Null)
                    {
                        // Moves the machine itself two cells across the empty side.
                        G.Add(r, r, p, p + (2 * emptySide.Key));
                    }
                }
                else if(has_control.Count == 2)
                {
                    // The empty side is the one whose far half-plane of belts is switched; belts
                    // are stored in floors, not tileCs. With no empty side the key is zero and no
                    // belt matches.
                    var stopper = nulls.FirstOrDefault();
                    foreach (var tile in floors)
                    {
                        if(stopper.Key == Vector2.up && tile.Key.y> p.y && tile.Value.T == TileT.ConveyorBelt)
                        {
                            tile.Value.Active = false;
                        }
                        if (stopper.Key == Vector2.down && tile.Key.y < p.y && tile.Value.T == TileT.ConveyorBelt)
                        {
                            tile.Value.Active = false;
                        }
                        if (stopper.Key == Vector2.right && tile.Key.x > p.x && tile.Value.T == TileT.ConveyorBelt)
                        {
                            tile.Value.Active = false;
                        }
                        if (stopper.Key == Vector2.left && tile.Key.x < p.x && tile.Value.T == TileT.ConveyorBelt)
                        {
                            tile.Value.Active = false;
                        }
                    }
                }
                else if(has_control.Count == 1 && has_battery.Count == 1)
                {
                    // Same half-plane rule as the two-control recipe, but it switches belts on
                    // instead of off.
                    var stopper = nulls.FirstOrDefault();
                    foreach (var tile in floors)
                    {
                        if (stopper.Key == Vector2.up && tile.Key.y > p.y && tile.Value.T == TileT.ConveyorBelt)
                        {
                            tile.Value.Active = true;
                        }
                        if (stopper.Key == Vector2.down && tile.Key.y < p.y && tile.Value.T == TileT.ConveyorBelt)
                        {
                            tile.Value.Active = true;
                        }
                        if (stopper.Key == Vector2.right && tile.Key.x > p.x && tile.Value.T == TileT.ConveyorBelt)
                        {
                            tile.Value.Active = true;
                        }
                        if (stopper.Key == Vector2.left && tile.Key.x < p.x && tile.Value.T == TileT.ConveyorBelt)
                        {
                            tile.Value.Active = true;
                        }
                    }
                }
                else if(has_battery.Count == 2) //double battery
                {
                    G.Reset(this, MyC);
                }
                else
                {
                    // Any other pair only tints the player, with each channel at one half per part
                    // of that kind: one battery and one scrap give (0.5, 0, 0).
                    GetPlayer().C.ChangeColorFor(new Color(has_battery.Count / 2f,
                        has_chip.Count / 2f,
                        has_control.Count / 2f), 0.1875f);
                }
                //Multiple Powers
            }
            else if(non_null_list.Count == 3)
            {
                // With three parts plus the player, all four sides are taken, so these recipes aim
                // from a part's side rather than an empty one.
                if (has_chip.Count == 2 && has_control.Count ==1)
                {
                    var control = has_control[0];

                    G.MachineTeleportS();
                    // The player, not the machine, lands three cells past the machine on the
                    // control part's side, and only if that cell is empty.
                    if (Get(p+control.Key*3).T == TileT.Null)
                    {
                        G.Add(r, r, PlayerPos, p + control.Key * 3);
                        return;
                    }
                }
                else if (has_control.Count == 2 && has_chip.Count == 1)
                {
                    // Lets the player stand on lava, as checked in UpdateStatic.
                    Insulated = true;
                    //Activate Shield
                }
                else if(has_control.Count == 3)
                {
                    // Switches off every belt on the board, whatever its side.
                    foreach (var tile in floors.Values)
                    {
                        if (tile.T == TileT.ConveyorBelt)
                        {
                            tile.Active = false;
                        }
                    }
                }
                else if (has_control.Count == 1 && has_battery.Count == 1 && has_chip.Count == 1)
                {
                    var l0 = has_control[0];

                    G.MachineTeleportS();
                    // Like the two-chip jump, but the player lands five cells out.
                    if (Get(p + l0.Key * 5).T == TileT.Null)
                    {
                        G.Add(r, r, PlayerPos, p + l0.Key * 5);
                        return;
                    }
                }
                else if(has_control.Count == 2 && has_battery.Count ==1 )
                {
                    foreach (var tile in floors.Values)
                    {
                        if (tile.T == TileT.ConveyorBelt)
                        {
                            tile.Active = true;
                        }
                    }
                    //Activate machine
                }
                else if(has_chip.Count == 3)
                {
                    NextIsTeleport = true;
                }
                else if(has_battery.Count == 3)
                {
                    G.Reset(this, MyC);
                }
                else
                {
                    // Same tint rule in thirds: one battery and two scraps give (1/3, 0, 0).
                    GetPlayer().C.ChangeColorFor(new Color(has_battery.Count / 3f,
                        has_chip.Count / 3f,
                        has_control.Count / 3f), 0.1875f);
                }
            }
        }
    }
    /// <summary>
    /// Hides the tile's GameObject and removes its key, so the cell reads as TileC.Empty and is no
    /// longer Inside.
    /// </summary>
    private void Destroy(Vector2 p)
    {
        Get(p).G.SetActive(false);
        Set(p, null);
    }
    /// <summary>
    /// True when the cell holds anything but a Null tile; Push keeps lengthening its chain while
    /// the next cell passes this.
    /// </summary>
    private bool Check(Vector2 p)
    {
        return !(Get(p).T == TileT.Null);
    }
    /// <summary>
    /// An occupied cell that cannot be pushed; it stops any chain that reaches it after the first
    /// cell.
    /// </summary>
    private bool CheckNotPushable(Vector2 p)
    {
        TileC tile = Get(p);
        return tile.T != TileT.Null && !tile.Pushable();
    }
    /// <summary>
    /// Plans the player's action, then belts, then dummies, then applies all moves and settles
    /// static effects, returning the moves applied.
    /// </summary>
    public List<MoveInfo> Update(Vector2 input)
    {
        List<MoveInfo> r = new List<MoveInfo>();
        if (NextIsTeleport)
        {
            G.MachineTeleportS();
            // If the landing cell is not empty, the flag stays set and the player does not move
            // this turn.
            if (Get(PlayerPos + (2 * input)).T == TileT.Null)
            {
                NextIsTeleport = false;
                G.Add(r, r, PlayerPos, PlayerPos + (2 * input));
            }
        }
        else if (Get(PlayerPos + (input)).T == TileT.Machine)
        {
            // Stepping into a machine uses it instead of pushing it.
            Activate(PlayerPos + input, ref r);
        }
        else
        {
            Push(input, ref r);
        }

        foreach (KeyValuePair<Vector2, TileC> item in floors.Where(x => x.Value.T == TileT.ConveyorBelt))
        {
            // A belt moves what stands on it unless it is a tube, which Push handles, is switched
            // off, or a planned move already leaves its cell or lands on its next cell.
            if (Inside(item.Key) && !item.Value.IsTube && item.Value.Active &&
                !r.Any(x => x.T == item.Key + item.Value.Dir || x.F == item.Key))
            {
                Push(item.Key, item.Value.Dir, ref r);
            }
        }

        foreach (KeyValuePair<Vector2, TileC> item in tileCs.Where(x => x.Value.T == TileT.Dummy))
        {
            // Active is set only by a single control part at a machine, so sleeping dummies stay
            // put.
            if (Inside(item.Key) && !r.Any(x => x.T == item.Key + item.Value.Dir) && item.Value.Active)
            {
                int start = r.Count;
                Push(item.Key, item.Value.Dir, ref r);
                if (r.Count == start)//Nothing's moving
                {
                    // A dummy turns around on a blocked try once WasBlocked is set: the first
                    // blocked try sets the flag, and the next one reverses DirT and clears it. A
                    // move that goes through leaves the flag as it is.
                    if (item.Value.WasBlocked)
                    {
                        item.Value.WasBlocked = false;
                        switch (item.Value.DirT)
                        {
                            case ConveyorBelt.Direction.LEFT:
                                item.Value.DirT = ConveyorBelt.Direction.RIGHT;
                                break;
                            case ConveyorBelt.Direction.RIGHT:
                                item.Value.DirT = ConveyorBelt.Direction.LEFT;
                                break;
                            case ConveyorBelt.Direction.UP:
                                item.Value.DirT = ConveyorBelt.Direction.DOWN;
                                break;
                            case ConveyorBelt.Direction.DOWN:
                                item.Value.DirT = ConveyorBelt.Direction.UP;
                                break;
                        }
                    }
                    else
                    {
                        item.Value.WasBlocked = true;
                    }
                }
            }
        }

        // Planning reads the board before any move is written, so every source plans against the
        // cells as they stood before this turn's moves.
        Change(r);
        UpdateStatic();
        return r;
    }
    public void UpdateStatic()
    {
        foreach (Vector2 pos in AllPos())
        {
            // Lava resets the level unless the shield recipe has set Insulated.
            if (Get(pos).T == TileT.Robot && GetFloor(pos).T == TileT.Lava)
            {
                if (!Insulated)
                {
                    G.Reset(this, MyC);
                }
            }
        }

        // Plates are gathered first because the loop below adds and removes floor entries, which
        // cannot happen while floors is being enumerated.
        Dictionary<Vector2, TileC> buttonActive = new Dictionary<Vector2, TileC>();

        foreach (var floor in floors)
        {
            Vector2 p = floor.Key;
            // A button plate is a floor entry of type Empty whose GameObject carries a ButtonFF.
            if (GetFloor(p).T == TileT.Empty)
            {
                GetFloor(p).G.TryGetComponent(out ButtonFF b);
                if (b != null)
                {
                    buttonActive.Add(floor.Key, floor.Value);
                }
            }
        }

        foreach (KeyValuePair<Vector2, TileC> but in buttonActive)
        {
            GetFloor(but.Key).G.TryGetComponent(out ButtonFF c);
            // The field's cell comes from its transform's x and y, so its world position must
            // match grid coordinates.
            var t = new Vector2(c.ForceField.transform.position.x, c.ForceField.transform.position.y);
            // A box on the plate lowers a raised field, which is stored as a Wall, moving its tile
            // from tileCs into floors.
            if(Get(but.Key).T == TileT.Box)
            {
                if(Get(t).T == TileT.Wall)
                {
                    c.ForceField.TurnOff();
                    AddFloor(t, new TileC(c.ForceField.gameObject));
                    Set(t, null);
                }
            }
            else
            {
                // The field waits until nothing stands in its cell.
                if (GetFloor(t).T == TileT.Empty && Get(t).T == TileT.Null)
                {
                    // Raising moves the field from floors back into tileCs as a blocking tile.
                    c.ForceField.TurnOn();
                    Set(t, new TileC(c.ForceField.gameObject));
                    SetFloor(t, null);
                }
            }
        }

        bool win = true;
        // Keys are copied to a list because the values are written inside the loop. With no
        // buttons registered, win stays true and the level is over at once.
        foreach (Vector2 vec in buttons.Keys.ToList())
        {
            bool t = Get(vec).T == TileT.Box;
            buttons[vec] = t;
            win &= t;
        }
        if (win)
        {
            Over = true;
        }
    }

    /// <summary>
    /// Returns the live key collection, so cells must not be added or removed while it is
    /// enumerated.
    /// </summary>
    public IEnumerable<Vector2> AllPos()
    {
        return tileCs.Keys;
    }
    internal void AddButton(Vector2 position)
    {
        // Starts the button uncovered; Add throws on a position that is already registered.
        buttons.Add(position, false);
    }

    internal void AddFloor(Vector2 position, TileC tile)
    {
        // Add throws if the cell already has a floor entry.
        floors.Add(position, tile);
    }

    internal IEnumerable<Vector2> GetAllFloors()
    {
        return floors.Keys;
    }

    /// <summary>
    /// Builds a chain of moves from pos in direction i, cell by cell, until it reaches an empty
    /// cell. The moves go into r only if the chain completes, so a blocked chain adds nothing.
    /// </summary>
    private void Push(Vector2 pos,Vector2 i, ref List<MoveInfo> r)
    {
        List<MoveInfo> c = new List<MoveInfo>();
        bool t = true;
        do
        {
            // The first cell skips the pushable check, so the player or a belt's load can always
            // start a chain. Every later cell must be pushable, and each step must pass G.Check
            // against this chain and the moves already planned.
            if ((!t && CheckNotPushable(pos)) || !G.Check(c, r, pos, pos + i))
            {
                return; //Nothing is moving
            }
            if (floors.ContainsKey(pos + i))
            {
                TileC tileC = floors[pos + i];
                Vector2 temp = pos + i;
                if (tileC.IsTube && tileC.Active)
                {
                    // Entering a tube against its Dir stops the whole push.
                    if (tileC.Dir == -i)
                    {
                        return;
                    }
                    Func<Vector2, TileC> nextFloor = x => (GetFloor(x + tileC.GetDir()));
                    // Follows the run of active tubes in the entry tube's direction to its last
                    // cell; a tube pointing elsewhere in the run throws.
                    while (nextFloor(temp).T == TileT.ConveyorBelt && nextFloor(temp).Active 
                        && nextFloor(temp).IsTube)
                    {
                        if (nextFloor(temp).GetDir() != tileC.GetDir())
                        {
                            throw new System.Exception("Can't connect pipes like that.");
                        }
                        temp += tileC.GetDir();
                    }
                    // Example: pushing right from (0,0) into tubes at (1,0), (1,1) and (1,2) that
                    // lead up gives temp (1,2) and i (1,2). The rest of the chain then keeps using
                    // this new i.
                    i = temp - pos;
                }
            }
            t=false;
            // Moves go into the local list c first and reach r at the end, so r holds only whole
            // chains.
            G.Add(c, r, pos, pos + i);
            pos += i;
        }
        while (Check(pos));
        r.AddRange(c);
    }

    /// <summary>
    /// Pushes starting from the player's cell.
    /// </summary>
    private void Push(Vector2 i, ref List<MoveInfo> r)
    {
        Vector2 pos = PlayerPos;
        Push(pos, i, ref r);
    }
}
