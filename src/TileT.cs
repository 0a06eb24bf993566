/*
 * Lists every tile kind that the board and TileController tell apart.
 */
using DG.Tweening;


using UnityEngine;

public enum TileT
{
	Robot, Wall, Box, Button, Machine, MovePart, Empty, Null, Scrap, ControlPart, ConveyorBelt, Battery, BatterySocket, Lava, Dummy
}
