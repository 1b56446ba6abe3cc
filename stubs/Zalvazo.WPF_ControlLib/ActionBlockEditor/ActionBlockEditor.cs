// Stand-in for the host's control library (Zalvazo.ActionBlockEditor), written from this project's callers.
// A plain control that holds the action block it is given and lists its actions, one line each. Keyboard
// recording takes the focus; while it is on, key presses and releases become actions of the block (nodes
// named "Action" with the values Key, Down and, when timings are recorded, Time in ms); a double click asks
// for the time of the last action.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using BraveRia.Schema.SD.ActionBlock;
using SaiNode;
using Zalvazo.ActionBlockEditor.ActionArtists;

namespace Zalvazo.ActionBlockEditor
{
    /// <summary>Asks for the time before one action (Action); Time is its current time in ms.</summary>
    public class TimeModificationEventArgs : EventArgs
    {
        public TimeModificationEventArgs(Base action, uint time)
        {
            Action = action;
            Time = time;
        }

        public Base Action { get; private set; }
        public uint Time { get; private set; }
    }

    public class ActionBlockEditor : ContentControl
    {
        public enum UnbalancedCommandType
        {
            None,
            PressesMissing,
            ReleasesMissing,
            PressesAndReleasesMissing
        }

        private readonly List<ActionArtist> m_artists = new List<ActionArtist>();
        private readonly Stopwatch m_sinceLastAction = new Stopwatch();
        private readonly StackPanel m_lines = new StackPanel { Background = Brushes.Transparent };
        private SaiNode.Schema.SD.ActionBlock m_actionBlock = new SaiNode.Schema.SD.ActionBlock();
        private bool m_recording;
        private bool m_recordTimings;

        public ActionBlockEditor()
        {
            Focusable = true;
            ShowUnbalancedCommands = true;
            ScrollViewer = new ScrollViewer { Content = m_lines };
            Content = ScrollViewer;
        }

        public event EventHandler MouseRecordingStarted;
        public event EventHandler MouseRecordingStopped;
        public event EventHandler UnbalancedCommandUpdated;
        public event EventHandler EditorReset;
        public event EventHandler PlaybackTypeUpdated;
        public event EventHandler<TimeModificationEventArgs> TimeModificationRequested;

        public ScrollViewer ScrollViewer { get; private set; }
        public ImageSource MouseRecordImage { get; set; }
        public Adorner UnbalancedCommandAdorner { get; set; }
        public Adorner DeleteActionAdorner { get; set; }
        public bool AdvancedEditor { get; set; }

        /// <summary>The actions are listed again, with or without their times.</summary>
        public bool RecordTimings
        {
            get { return m_recordTimings; }
            set { m_recordTimings = value; ShowActions(); }
        }

        public bool UnbalancedCommandEvents { get; set; }
        public bool ShowUnbalancedCommands { get; set; }

        /// <summary>True once the block was changed here since it was given.</summary>
        public bool ActionBlockUpdated { get; private set; }

        public SaiNode.Schema.SD.ActionBlock ActionBlock
        {
            get { return m_actionBlock; }
            set
            {
                m_actionBlock = value;
                ActionBlockUpdated = false;
                OnUpdated(PlaybackTypeUpdated);
                CheckBalance();
                ShowActions();
            }
        }

        /// <summary>Kept in the block's Values["PlaybackType"].</summary>
        public EnumPlaybackType PlaybackType
        {
            get
            {
                string text;
                EnumPlaybackType type;
                return m_actionBlock.Values.TryGetValue("PlaybackType", out text) && Enum.TryParse(text, out type) ? type : EnumPlaybackType.SinglePerformance;
            }
            set
            {
                if (value == PlaybackType)
                    return;
                m_actionBlock.Values["PlaybackType"] = value.ToString();
                ActionBlockUpdated = true;
                OnUpdated(PlaybackTypeUpdated);
            }
        }

        /// <summary>Press and release counts of each key differ (only worked out with UnbalancedCommandEvents on).</summary>
        public bool IsCommandUnbalanced { get { return CommandUnbalancedReason != UnbalancedCommandType.None; } }

        public UnbalancedCommandType CommandUnbalancedReason { get; private set; }

        public void AddActionArtist(ActionArtist artist)
        {
            m_artists.Add(artist);
        }

        /// <summary>The stand-in shows no text of its own.</summary>
        public void ApplyLocalizationStrings()
        {
        }

        public void StartKeyboardRecord()
        {
            m_recording = true;
            m_sinceLastAction.Restart();
            Focus();
        }

        public void StopKeyboardRecord()
        {
            m_recording = false;
        }

        /// <summary>Removes every action of the block.</summary>
        public void Reset()
        {
            for (int i = m_actionBlock.NChildren - 1; i >= 0; i--)
                m_actionBlock.GetChild(i).Parent = null;
            ActionBlockUpdated = true;
            CheckBalance();
            ShowActions();
            OnUpdated(EditorReset);
        }

        /// <summary>Sets the time of every action.</summary>
        public void SetActionTime(uint time)
        {
            for (int i = 0; i < m_actionBlock.NChildren; i++)
                m_actionBlock.GetChild(i).Values["Time"] = time.ToString();
            ActionBlockUpdated = true;
            ShowActions();
        }

        /// <summary>Sets the time of the action the request was made for.</summary>
        public void SetActionTime(uint time, TimeModificationEventArgs args)
        {
            args.Action.Values["Time"] = time.ToString();
            ActionBlockUpdated = true;
            ShowActions();
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
        }

        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (m_actionBlock.NChildren == 0 || TimeModificationRequested == null)
                return;
            Base action = m_actionBlock.GetChild(m_actionBlock.NChildren - 1);
            string time;
            uint ms;
            action.Values.TryGetValue("Time", out time);
            uint.TryParse(time, out ms);
            TimeModificationRequested(this, new TimeModificationEventArgs(action, ms));
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            Record(e, true);
        }

        protected override void OnPreviewKeyUp(KeyEventArgs e)
        {
            base.OnPreviewKeyUp(e);
            Record(e, false);
        }

        private void Record(KeyEventArgs e, bool down)
        {
            if (!m_recording || e.IsRepeat)
                return;
            Base action = new Base { Name = "Action" };
            action.Values["Key"] = (e.Key == Key.System ? e.SystemKey : e.Key).ToString();
            action.Values["Down"] = down.ToString();
            action.Values["Time"] = (RecordTimings && m_actionBlock.NChildren > 0 ? (uint)m_sinceLastAction.ElapsedMilliseconds : 0).ToString();
            action.Parent = m_actionBlock;
            m_sinceLastAction.Restart();
            ActionBlockUpdated = true;
            CheckBalance();
            ShowActions();
            e.Handled = true;
        }

        /// <summary>One line an action: its key, press or release, and its time when timings are recorded.</summary>
        private void ShowActions()
        {
            m_lines.Children.Clear();
            for (int i = 0; i < m_actionBlock.NChildren; i++)
            {
                string key, down, time;
                Dictionary<string, string> values = m_actionBlock.GetChild(i).Values;
                values.TryGetValue("Key", out key);
                values.TryGetValue("Down", out down);
                values.TryGetValue("Time", out time);
                string line = key + " " + (down == bool.TrueString ? Pr0fileEditorForms.Localize.Press : Pr0fileEditorForms.Localize.Release);
                m_lines.Children.Add(new TextBlock { Text = RecordTimings ? line + " " + time + " ms" : line });
            }
        }

        private void CheckBalance()
        {
            Dictionary<string, int> held = new Dictionary<string, int>();
            bool pressesMissing = false;
            for (int i = 0; i < m_actionBlock.NChildren; i++)
            {
                string key, down;
                Base action = m_actionBlock.GetChild(i);
                if (!action.Values.TryGetValue("Key", out key) || !action.Values.TryGetValue("Down", out down))
                    continue;
                int count;
                held.TryGetValue(key, out count);
                count += down == bool.TrueString ? 1 : -1;
                pressesMissing |= count < 0;
                held[key] = Math.Max(count, 0);
            }
            bool releasesMissing = false;
            foreach (int count in held.Values)
                releasesMissing |= count > 0;

            CommandUnbalancedReason = !UnbalancedCommandEvents ? UnbalancedCommandType.None
                : pressesMissing && releasesMissing ? UnbalancedCommandType.PressesAndReleasesMissing
                : pressesMissing ? UnbalancedCommandType.PressesMissing
                : releasesMissing ? UnbalancedCommandType.ReleasesMissing : UnbalancedCommandType.None;
            if (UnbalancedCommandEvents)
                OnUpdated(UnbalancedCommandUpdated);
        }

        private void OnUpdated(EventHandler handler)
        {
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
