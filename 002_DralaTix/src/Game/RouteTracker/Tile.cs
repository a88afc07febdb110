/*
 * Grid cell that forwards a pointer press to GameMGR.Click_Grid with its own Point; Construct must
 * set both before the first press.
 */
using DralaTix.GameMisc;
using UnityEngine;
using UnityEngine.EventSystems;

namespace DralaTix.Game.RouteTracker
{
    public class Tile : MonoBehaviour, IPointerDownHandler, IEventSystemHandler
    {
        public GameManager GameMGR;
        public Point Point;

        public void Construct(GameManager gameMGR, Point point)
        {
            this.GameMGR = gameMGR;
            this.Point = point;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            this.GameMGR.Click_Grid(this.Point);
        }
    }
}
