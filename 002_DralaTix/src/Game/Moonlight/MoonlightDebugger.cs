/*
 * Development helper for a MoonTable. In Update, Space fires the light from the moon, 1 shows the
 * mirrors and 2 hides them. Create builds a fixed 5x5 table with the moon at (3,0) and five
 * mirrors, and the callback it passes logs the bool it receives.
 */
using DralaTix.GameMisc;

using DralaTix.Misc;

using UnityEngine;
using UnityEngine.UI;

namespace DralaTix.Game.Moonlight {
    public class MoonlightDebugger : MonoBehaviour {

        public MoonTable Table;

        public RectTransform RectT1;
        public RectTransform RectT2;

        void Update() {

            if (Input.GetKeyDown(KeyCode.Space)) {
                ShootLight();
            }

            if (Input.GetKeyDown(KeyCode.Alpha1)) {
                Table.ShowHideMirrors(true);
            }

            if (Input.GetKeyDown(KeyCode.Alpha2)) {
                Table.ShowHideMirrors(false);
            }
        }

        public void Create() {
            Table.Construct((correct) => {
                // Logs the bool that Construct's callback receives.
                MyDebug.Log("Correct: " + correct);
            }, new Point(5, 5),
            new Point(3, 0),
            new PointMirror[] {
                new PointMirror(new Point(1,1),MirrorAxis.TopLeftBotRight) ,
                new PointMirror(new Point(2,3),MirrorAxis.TopLeftBotRight) ,
                new PointMirror(new Point(3,2),MirrorAxis.TopLeftBotRight) ,
                new PointMirror(new Point(1,2),MirrorAxis.BotLeftTopRight) ,
                new PointMirror(new Point(3,1),MirrorAxis.TopLeftBotRight) ,
            }
            );
        }

        public void Clear() {
            Table.Clear();
        }

        public void GetPosFromOtherParent() {
            // Logs the vector GetPositionRelativeToOther returns for RectT1 against RectT2.
            Vector2 v = RectT1.GetPositionRelativeToOther(RectT2);
            MyDebug.Log(v);
        }

        public void ShootLight() {
            Table.ShootLightFromMoon();
        }
    }
}
