/*
 * Runs a spot-the-difference round. A grid of ItemCount copies of one randomly chosen, rotated and
 * mirrored item prefab is spawned, and one copy has a piece removed; clicking that copy scores,
 * clicking any other does not, and either way the grid is replaced. HeadManager calls StartGame to
 * load the stored levels, the start button runs Coro_Click_Start, its countdown callback spawns
 * the first grid, and OnGameDone ends the run. When the chosen level equals MaxLevelReached and a
 * further level exists, health drains in Update and surviving unlocks the next level; otherwise
 * the run only scores and the health bar is removed.
 */
using DralaTix.Core;
using DralaTix.GameMisc;
using DralaTix.Misc;
using DralaTix.Prefab;
using DralaTix.Prefab.bar;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DralaTix.Game.MissingMatch
{
    [Serializable]
    public class Prefabs
    {
        public GameObject ResultPopup;
    }

    [Serializable]
    public class NonAction
    {
        public ShowHide StartPanel;
        public ReadyGo ReadyGo;
        public SliderText SliderLevel;
    }

    [Serializable]
    public class MiscObjects
    {
        public RectTransform Folder_Items;
        public RectTransform Folder_GameUI;
        public TimeBar TimeBar;
        public SimpleBar SimpleBar_HealthBar;
        public TextMeshProUGUI Text_Score;
        public TextMeshProUGUI Text_Level;
        public TextMeshProUGUI Text_Health;
    }

    [Serializable]
    public class ItemPrefabs
    {
        public GameObject[] Prefab_Items;
    }

    public class GameManager : MonoBehaviour
    {
        public HeadManager HeadMGR;
        /// <summary>
        /// One entry per level, indexed by level minus 1; each entry holds the candidate prefabs
        /// for that level, and the array length sets MaxAllowedLevel.
        /// </summary>
        public ItemPrefabs[] Prefab_Items;

        public readonly float MaxHP = 100f;
        /// <summary>
        /// Number of copies spawned per grid; missingItemIndex is drawn from 0 to ItemCount - 1.
        /// </summary>
        public readonly int ItemCount = 35;

        public NonAction NonAction;
        public MiscObjects MiscObjects;
        public Prefabs Prefabs;

        public float HealthDecreasePerSecond;
        public float HealthIncreasePerCorrectAnswer;

        private bool isDead;
        private bool isItemClicked;
        private IntSecure score;
        public int Score
        {
            get
            {
                return this.score;
            }
            set
            {
                this.score = value;
                this.MiscObjects.Text_Score.text = value.ToString();
            }
        }

        private IntSecure level;
        public int Level
        {
            get
            {
                return this.level;
            }
            set
            {
                this.level = value;
                this.MiscObjects.Text_Level.text = value.ToString();
            }
        }

        private FloatSecure health;
        public float Health
        {
            get
            {
                return this.health;
            }
            set
            {
                // Writes are dropped in score-only runs and after death, so health stays frozen.
                // Otherwise the value is clamped to 0..MaxHP and the label shows it truncated,
                // e.g. 42.9 shows as 42.
                if (this.IsPlayingToIncreaseNextLevel == false)
                {
                    return;
                }
                if (this.isDead)
                {
                    return;
                }
                value = Mathf.Clamp(value, 0, this.MaxHP);
                this.health = value;
                this.MiscObjects.SimpleBar_HealthBar.SetValue(value / this.MaxHP);
                this.MiscObjects.Text_Health.text = ((int)value).ToString();
            }
        }

        private int ScorePerCorrectAnswer
        {
            get
            {
                // Grows by 30% per level: level 1 gives 50, level 2 gives 65, level 3 gives 50 *
                // 1.69 = 84.5, truncated to 84.
                return (int)(50 * Mathf.Pow(1.3f, (int)this.level - 1));
            }
        }


        /// <summary>
        /// Copied from the stored stats in StartGame, raised to the new level in Coro_OnGameDone,
        /// and read by HeadManager when submitting.
        /// </summary>
        public IntSecure MaxLevelReached;

        /// <summary>
        /// Level starts from 1
        /// </summary>
        public int MaxAllowedLevel
        {
            get
            {
                return this.Prefab_Items.Length;
            }
        }

        public bool IsPlayingToIncreaseNextLevel
        {
            get
            {
                // True only when playing the highest reached level and a further level group
                // exists. For example, with 5 groups and MaxLevelReached 3, level 3 is a level-up
                // run, while level 2, or level 5 once reached, only scores.
                if ((int)this.level == this.MaxLevelReached && (int)this.MaxLevelReached < this.MaxAllowedLevel)
                {
                    return true;
                }
                return false;
            }
        }

        private List<Item> items = new List<Item>();
        /// <summary>
        /// Index into items of the copy with a piece removed; CurMissingItem is only valid while
        /// items is filled.
        /// </summary>
        private int missingItemIndex;
        private Item CurMissingItem
        {
            get
            {
                return this.items[this.missingItemIndex];
            }
        }

        public void StartGame()
        {
            this.Health = this.MaxHP;
            // HeadMGR.OrgScore must already be built; HeadManager.StartGame builds it before
            // calling this.
            this.MaxLevelReached = this.HeadMGR.OrgScore.MaxLevelReached;
            this.NonAction.SliderLevel.Construct((int)this.HeadMGR.OrgScore.LastLevelPlayed, (int)this.HeadMGR.OrgScore.MaxLevelReached);
        }

        public void Click_StartGame()
        {
            this.StartCoroutine(this.Coro_Click_Start());
        }

        private void OnClick_Item(Item item)
        {
            this.StartCoroutine(this.Coro_OnClick_Item(item));
        }

        private IEnumerator Coro_Click_Start()
        {
            this.NonAction.StartPanel.Hide();
            // The slider value becomes the level, so it must lie between 1 and the number of level
            // groups for SpawnItems to find a prefab group.
            this.Level = this.NonAction.SliderLevel.CurValue;
            this.Score = 0;


            this.MiscObjects.TimeBar.TweenToFull(0.2f);

            // This check runs after Level is set, because its answer depends on the chosen level;
            // score-only runs lose the health bar and switch the UI to layout 1.
            if (this.IsPlayingToIncreaseNextLevel == false)
            {
                Destroy(this.MiscObjects.SimpleBar_HealthBar.gameObject);
                this.MiscObjects.Folder_GameUI.GetComponent<MultiLayout>().SetLayout(1);
            }
            yield return new WaitForSeconds(0.2f);

            this.NonAction.ReadyGo.StartCountdown(() =>
            {
                // Enabling the component lets Update drain health and lets Coro_OnClick_Item
                // accept clicks, since that coroutine returns early while the component is
                // disabled.
                this.enabled = true;
                this.MiscObjects.TimeBar.StartTimer();
                this.SpawnItems((int)this.level);
            });
        }

        private IEnumerator Coro_OnClick_Item(Item item)
        {
            // isItemClicked blocks further clicks until the next grid has been spawned, so one
            // grid yields at most one answer.
            if (!enabled || this.isItemClicked)
            {
                yield break;
            }
            this.isItemClicked = true;

            // The popup sits inside a wrapper stretched over the item at 60% scale; as a child of
            // the item, it is destroyed along with it.
            RectTransform wrapper = new GameObject("Wrapper", typeof(RectTransform)).GetComponent<RectTransform>();
            wrapper.SetParent(item.RectT);
            wrapper.StretchOffsetAndAnchorFully();
            wrapper.localScale = new Vector3(0.6f, 0.6f, 0.6f);

            ResultPopup resultPopup = this.Prefabs.ResultPopup.InstantiateUI<ResultPopup>(wrapper);
            if (this.CurMissingItem != item)
            {
                SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Fail);
                resultPopup.Construct(false, 99999f);
            }
            else
            {
                SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Good);
                resultPopup.Construct(true, 99999f);
                this.Health += this.HealthIncreasePerCorrectAnswer;
                this.Score += this.ScorePerCorrectAnswer;
            }

            yield return new WaitForSeconds(0.1f);

            //Destroy All Items
            foreach (Item curItem in this.items)
            {
                curItem.HideAndDestroy();
            }
            this.items.Clear();

            //New Level
            while (this.MiscObjects.Folder_Items.childCount > 0)
            {
                yield return null;
            }
            this.SpawnItems((int)this.level);
            this.isItemClicked = false;
        }

        private void SpawnItems(int level)
        {

            // Int Random.Range excludes its upper bound, so the index runs 0 to 34; likewise the
            // switch below always gets 0 to 3.
            this.missingItemIndex = UnityEngine.Random.Range(0, this.ItemCount);
            GameObject[] levelPrefabs = this.Prefab_Items[level - 1].Prefab_Items;
            GameObject itemPrefab = levelPrefabs[UnityEngine.Random.Range(0, levelPrefabs.Length)];

            float randomRotation;
            switch (UnityEngine.Random.Range(0, 4))
            {
                case 0:
                    randomRotation = 0;
                    break;
                case 1:
                    randomRotation = 90;
                    break;
                case 2:
                    randomRotation = 180;
                    break;
                case 3:
                    randomRotation = 270;
                    break;
                default:
                    throw new ArgumentException("No other rotation");
            }

            // Each axis is independently -1 or 1, so a grid may be mirrored horizontally,
            // vertically, both or neither. Every copy shares this rotation and mirroring, so only
            // the removed piece differs.
            Vector2 scale = new Vector2(UnityEngine.Random.Range(0, 2) == 0 ? -1 : 1, UnityEngine.Random.Range(0, 2) == 0 ? -1 : 1);
            for (int i = 0; i < this.ItemCount; i++)
            {
                bool isMissing = i == this.missingItemIndex;
                Item item = itemPrefab.InstantiateUI<Item>(this.MiscObjects.Folder_Items);
                item.Construct(isMissing, randomRotation, scale, this.OnClick_Item);
                this.items.Add(item);
            }

            SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Other.BoxDoor);
        }

        private void Update()
        {
            if (this.IsPlayingToIncreaseNextLevel == false)
            {
                //it is just scoring game
                return;
            }

            // For example, HealthDecreasePerSecond 5 at 60 frames per second removes about 0.083
            // per frame. Once the clamped value reaches 0, isDead freezes health, so a later
            // correct answer cannot restore it.
            this.Health = this.Health - this.HealthDecreasePerSecond * Time.deltaTime;
            if (this.health <= 0)
            {
                this.isDead = true;
            }
        }

        public void OnGameDone()
        {
            this.StartCoroutine(this.Coro_OnGameDone());
        }

        private IEnumerator Coro_OnGameDone()
        {
            // items is empty while a grid is being replaced, so the missing copy is highlighted
            // only when one exists.
            if (this.items.Count > 0)
            {
                this.CurMissingItem.Highlight();
            }

            MyMath.Round(this.Score, 50);


            // Disabling the time bar, this component and the pause button stops health drain, item
            // clicks and pausing during the two-second wait.
            this.MiscObjects.TimeBar.enabled = false;
            this.enabled = false;
            this.HeadMGR.Button_Pause.enabled = false;

            yield return new WaitForSeconds(2f);

            // A run ends without levelling up when it only scored or health ran out. Otherwise
            // level and MaxLevelReached both become the next level before submitting, so
            // HeadManager stores the new level as both last played and highest reached.
            if (this.IsPlayingToIncreaseNextLevel == false || this.Health <= 0)
            {
                this.HeadMGR.SubmitGameScore();
                this.HeadMGR.GotoGameOver();
            }
            else
            {
                //Next Level
                this.level++;
                this.MaxLevelReached = this.level;
                this.HeadMGR.SubmitGameScore();
                this.HeadMGR.GotoGameOver((CoreManager.Inst.IsChineseVersion ? "上级: " : "Level Up: ") + this.level.ToString());
            }
        }
    }
}
