/*
 * Shows Unity log messages in an on-screen text panel that a three-finger touch toggles. Start
 * subscribes a handler to Application.logMessageReceived that turns each message into a line:
 * plain for Log and Assert, colored with its stack trace otherwise. WriteLine keeps a capped list
 * of these lines and redraws the text newest first, and OnDestroy removes the handler again.
 */
using System.Collections.Generic;
using System.Text;
using DralaTix.Core;
using DralaTix.Misc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DralaTix.Prefab
{
    public class MobileLog : MonoBehaviour
    {
        public GameObject Frame;
        public TextMeshProUGUI Text;
        public int MaxLineCount = 70;
        public List<string> Lines = new List<string>();
        public Color Color_Exception;
        public Color Color_Error;
        public Color Color_Warning;
        public Color Color_Assert;
        /// <summary>
        /// Maps log types to the hex code of their inspector colors, built once in Start.
        /// </summary>
        Dictionary<LogType, string> colorCodeDic;

        /// <summary>
        /// True once a frame has seen no touches since the last toggle; a toggle needs it, so
        /// holding three fingers down flips the panel only once.
        /// </summary>
        bool hasRelease;
        Application.LogCallback logHandler;

        void Start()
        {
            if (!CoreManager.Inst.ShallLog)
            {
                // Destroy only takes effect after the current frame, so the rest of Start still
                // runs; the ShallLog check below is what keeps the handler from being registered.
                Destroy(gameObject);
            }

            colorCodeDic = new Dictionary<LogType, string>();
            colorCodeDic.Add(LogType.Exception, ((Color32)Color_Exception).ColorToHex());
            colorCodeDic.Add(LogType.Error, ((Color32)Color_Error).ColorToHex());
            colorCodeDic.Add(LogType.Warning, ((Color32)Color_Warning).ColorToHex());
            colorCodeDic.Add(LogType.Assert, ((Color32)Color_Assert).ColorToHex());

            if (CoreManager.Inst.ShallLog)
            {
                Application.logMessageReceived += logHandler = (condition, stackTrace, type) =>
                {
                    // Prefixes the type name, so a warning "msg" becomes "Warning: msg".
                    condition = type + ": " + condition;
                    if (type == LogType.Log || type == LogType.Assert)
                    {
                        WriteLine(condition);
                    }
                    else
                    {
                        // Log and Assert take the plain branch, so this lookup only sees
                        // Exception, Error and Warning, and each of them has a color entry.
                        WriteLine("<color=#" + colorCodeDic[type] + ">Stacktrace: " + stackTrace + "\nMsg: " + condition + "</color>");
                    }
                };
            }
        }

        void OnDestroy()
        {
            Application.logMessageReceived -= logHandler;
        }

        void WriteLine(string text)
        {
            // Longer text is cut to its first 2000 characters behind a marker prefix.
            if (text.Length > 2000)
            {
                text = "TEXT TOO LONG: " + text.Substring(0, 2000);
            }

            Lines.Add(text);

            // One line is added per call, so removing the single oldest line keeps the count at
            // MaxLineCount; with 70, the 71st line pushes out the first.
            if (Lines.Count > MaxLineCount)
            {
                Lines.RemoveAt(0);
            }

            StringBuilder builder = new StringBuilder();

            // Rebuilds the whole text newest first, each line followed by a blank line.
            for (int i = Lines.Count - 1; i >= 0; i--)
            {
                builder.Append(Lines[i] + "\n\n");
            }

            Text.text = builder.ToString();
        }

        public void Click_Clear()
        {
            Text.text = string.Empty;
            Lines.Clear();
        }

        bool IsShowing
        {
            get
            {
                return Frame.activeSelf;
            }

            set
            {
                Frame.SetActive(value);
            }
        }

        void Update()
        {
            if (IsShowing)
            {
                if (Input.touchCount == 0)
                {
                    hasRelease = true;
                }

                if (hasRelease && Input.touchCount == 3)
                {
                    IsShowing = false;
                    hasRelease = false;
                }
            }
            else
            {
                if (!hasRelease)
                {
                    if (Input.touchCount == 0)
                    {
                        hasRelease = true;
                    }
                }
                else
                {
                    if (Input.touchCount == 3)
                    {
                        IsShowing = true;
                        hasRelease = false;
                    }
                }
            }
        }
    }
}
