/*
 * Wraps a tile GameObject with its controller and tile type, and copies conveyor settings when a
 * ConveyorBelt component is present. Empty stands for a tile with no object and the Null type.
 * Clone builds a new wrapper that points at the same GameObject and controller. GetDir turns the
 * stored direction into a unit vector, and Pushable excludes walls, machines and dummies.
 */
using System;
using UnityEngine;

public class TileC
{
    public TileT T{get; private set;}
    public GameObject G{get; private set;}
    public TileController C{get; private set;}

    public bool WasBlocked = false;
    public bool Active = false;
    public ConveyorBelt.Direction DirT = ConveyorBelt.Direction.LEFT;

    public TileC()
    {
    }
    // static members
    public static TileC Empty {get;} = new TileC{T=TileT.Null, G = null};

    // clone
    public TileC Clone()
    {
        return new TileC { G = this.G, C=C, T=T, Active = Active, IsTube=IsTube, DirT = DirT } ;
    }

    // Constructors
    public TileC(GameObject g)
    {
        // set GameObject
        this.G = g;

        // set TileController
        this.C = g.GetComponent<TileController>();

        // set TileType
        T = C.Get();

        // set stuff if conveyor
        if (g.GetComponent<ConveyorBelt>()!=null)
        {
            // Conveyor state is copied once here, so later changes on the component do not show up
            // in this wrapper.
            Active = g.GetComponent<ConveyorBelt>().Active;
            IsTube = g.GetComponent<ConveyorBelt>().IsTube;
            DirT = G.GetComponent<ConveyorBelt>().dir;
        }
    }

    public Vector2 GetDir()
    {
        switch (DirT)
        {
            case ConveyorBelt.Direction.LEFT:
                return Vector2.left;
            case ConveyorBelt.Direction.RIGHT:
                return Vector2.right;
            case ConveyorBelt.Direction.UP:
                return Vector2.up;
            case ConveyorBelt.Direction.DOWN:
                return Vector2.down;
            // An unlisted direction falls back to left, the same as DirT's initial value.
            default:
                return Vector2.left;
        }
    }

    public Vector2 Dir {get{return GetDir();}}
    public bool IsTube {get; private set;}

    public bool Pushable()
    {
        // Every other type counts as pushable, including Null.
        return (T != TileT.Wall && T != TileT.Machine && T != TileT.Dummy);
    }
}
