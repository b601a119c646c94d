/*
 * Draws the overhead HUD of an actor: a name line with optional title and peak-level tags, plus
 * lines for offline hang, marriage, guild, server, honor, three drop-owner lines and energy,
 * stacked above the head. Show requests the shared "playerhud" layout with UILoaded as the load
 * callback. ShowData then lets each Set/Show method fill its element and report whether it is
 * visible, and SetLineState records that in lineShowState. Each frame OnLateProcess (or
 * OnStroyLateProcess during a story) projects the head to the screen, rebuilds the name when the
 * red-name state or title changes, lays out the visible lines through SetPos and times out the
 * chat bubble in CheckBubble.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EVVONEX;
using EVVONEX.Core;

namespace EVVONEX.UI
{
    public class ActorOverHeadComp : HUDUIComp
    {
        private const string textID = "playerhudtext";
        /// <summary>
        /// Used both as the resource name passed to RequestRes and as the element ID of the name
        /// line in lineCompName.
        /// </summary>
        private const string playerhudID = "playerhud";
        private const string ghtextID = "ghtext";
        private string guildNamePre;
        private string lastTitleName;
        private const float textSize = 25;
        private const float imageSize = 81f;
        /// <summary>
        /// Compared with TimeManager.Instance.NowTime minus the bubble's CreateTime, so it is in
        /// whatever unit NowTime uses.
        /// </summary>
        private const float bubbleDisappearTime = 3000.0f;
        
        /// <summary>
        /// Declaration order is the bottom-to-top stacking order used by SetPos. offline starts at
        /// 1, and loops run from offline up to but not including MAX, so MAX only marks the end.
        /// </summary>
        enum LineType
        {
            offline = 1,
            name ,
            marry ,
            guild ,
            server,
            honor ,
            drop_1 ,
            drop_2 ,
            drop_3 ,
            energy ,
            MAX
        }
        /// <summary>
        /// Static and shared by every instance: the vertical gap of each line before UI scaling,
        /// filled once by initLineData.
        /// </summary>
        private static Dictionary<LineType, float> lineInterval;
        /// <summary>
        /// Static map from each line to the element ID that SetPos moves for it.
        /// </summary>
        private static Dictionary<LineType, string> lineCompName;
        /// <summary>
        /// Per instance; the first SetLineState call creates it with every line starting hidden.
        /// </summary>
        private Dictionary<LineType, bool> lineShowState;

        private string drop_1 = "drop_1";
        private string drop_2 = "drop_2";
        private string drop_3 = "drop_3";
        private string txt_hang = "txt_hang";
        private string txt_marry = "marry_txt";
        private string img_honor = "img_honor";
        private string txt_server_name = "txt_server_name";
        private string img_bubble = "img_bubble";
        private string txt_bubble = "txt_bubble";
        private string energy_img = "energy_img";
        /// <summary>
        /// Last showRedname value seen. Starting at -1 makes the first frame whose showRedname
        /// differs rebuild the name through OnRedNameStateChange.
        /// </summary>
        private int isRedNameState = -1;
        /// <summary>
        /// Starts true, so CheckBubble does not reactivate the bubble elements until it has hidden
        /// them at least once.
        /// </summary>
        private bool isBubbleShowing = true;
        public ActorOverHeadComp()
        {
            // The guild prefix is text 7032 in square brackets, built once per instance;
            // SetGuildName puts it before the guild name.
            guildNamePre = string.Format("[{0}]", TextTable.GetTextByID(7032));
            initLineData();
            // Registered here and removed in OnDestroy; each UpdateIfShowHonor notification calls
            // the two-argument ShowData.
            NotificationManager.Instance.AddListener(ENotificationInfo.UpdateIfShowHonor, ShowData, EListenerPriority.Low);
        }

        /// <summary>
        /// Notification handler: ignores the id and payload and redraws for the actor this
        /// component currently shows.
        /// </summary>
        private void ShowData(int id, object obj)
        {
            ShowData(actor);
        }

        /// <summary>
        /// Does nothing until hudComp exists. Each Set/Show call below updates its own element and
        /// returns whether its line is visible; those flags only take effect the next time SetPos
        /// lays out the lines.
        /// </summary>
        private void ShowData(Actor actor)
        {
            if (hudComp != null)
            {
                SetBaseName();
                bool isShowGuild = SetGuildName(actor.ActData.guildName);
                bool isShowDrop = ShowDropBelong();
                bool isShowHang = ShowOffLineHang();                
                bool isShowHonor = SetHonor(actor);
                bool isShowMarry = SetMarryPartnerName(actor);
                bool isShowServer = SetServerName(actor.ActData.serverName);
                bool isShowEnergy = SetEnergyImg();
                SetLineState(LineType.offline, isShowHang);
                // The name line is always marked shown, even when its text is empty.
                SetLineState(LineType.name, true);
                SetLineState(LineType.marry, isShowMarry);
                SetLineState(LineType.guild, isShowGuild);
                SetLineState(LineType.honor, isShowHonor);
                SetLineState(LineType.server, isShowServer);
                // All three drop lines share one flag, so they appear and disappear together.
                SetLineState(LineType.drop_1, isShowDrop);
                SetLineState(LineType.drop_2, isShowDrop);
                SetLineState(LineType.drop_3, isShowDrop);
                SetLineState(LineType.energy, isShowEnergy);                
                CheckBubble();
            }
        }

        public override void Show(Actor actor)
        {
            base.Show(actor);
            // RequestRes may return before the resource is loaded; UILoaded replaces hudComp when
            // loading finishes and shows the data then, so ShowData here may do nothing.
            hudComp = UICompInstanceManager.Instance.RequestRes(playerhudID, UILoaded);
            ShowData(actor);
        }

        public override void ResetShow(Actor actor)
        {
            base.ResetShow(actor);
            // base.ResetShow runs first; then every line is redrawn from the actor's current data.
            ShowData(actor);
        }
        
        
        public bool SetHonor(Actor actor)//通知拥有称号状态下属名字值改变时做调用
        {
            // Titles show for every actor when the game setting equals 1. Otherwise only the local
            // player's own title shows, matched by GUID.
            bool isShowHonor = GameSetting.GetShowTitle() == 1;
            if (!isShowHonor && ActorManager.Instance.Player != null && actor != null)
            {
                isShowHonor = ActorManager.Instance.Player.GUID == actor.GUID;
            }
            int honorIcon = HonorTable.GetHonorIcon(actor.ActData.honorID);
            if (isShowHonor && honorIcon != 0 && honorIcon > 0)
            {
                hudComp.SetIDActive(img_honor, true);
                hudComp.SetImageSpriteByID(img_honor, honorIcon);
            }
            else
            {
                hudComp.SetIDActive(img_honor, false);
            }
            // The line counts as visible only when the title is allowed and the honor ID maps to a
            // positive icon; an icon of 0 or less hides the image.
            return (honorIcon > 0 && isShowHonor);
        }
        
        private void CheckBubble()
        {
            // A bubble is handled only once the actor's bubble is initialized; otherwise the else
            // branch below hides it.
            if (hudComp != null && actor != null && actor.Bubble.IsInited)
            {
                // Age of the bubble. With CreateTime 1000, a NowTime of 3500 gives 2500, so the
                // bubble stays shown; a NowTime of 4000 gives 3000, which reaches
                // bubbleDisappearTime and hides it.
                long span = TimeManager.Instance.NowTime - actor.Bubble.CreateTime;
                if (span >= bubbleDisappearTime)
                {
                    hudComp.SetIDActive(txt_bubble, false);
                    hudComp.SetIDActive(img_bubble, false);
                    isBubbleShowing = false;
                }
                else
                {
                    if (!isBubbleShowing)
                    {
                        hudComp.SetIDActive(txt_bubble, true);
                        hudComp.SetIDActive(img_bubble, true);
                    }
                    // Text is written only when the bubble reports new content, not on every
                    // frame.
                    if (actor.Bubble.IsNew)
                    {
                        hudComp.SetTextByID(txt_bubble, actor.Bubble.Content);
                    }
                }
            }
            else if (hudComp != null)
            {
                hudComp.SetIDActive(txt_bubble, false);
                hudComp.SetIDActive(img_bubble, false);
                isBubbleShowing = false;
            }
        }

        public void SetBubble(string content)
        {
        }       
        public bool SetMarryPartnerName(Actor actor)
        {
            int marrystate = actor.ActData.marryState;
            // Only a positive marryState shows the partner's name; zero or a negative value hides
            // the element.
            if (marrystate != 0 && marrystate > 0)
            {
                string name = actor.ActData.partnerName;
                hudComp.SetIDActive(txt_marry, true);
                hudComp.SetTextByID(txt_marry, name);
            }
            else
            {
                hudComp.SetIDActive(txt_marry, false);
            }
            return (marrystate > 0);
        }
        
        private bool SetGuildName(string guildName)
        {
            string str = string.Empty;
            // A null or empty guild clears the text. Otherwise the prefix is joined with no space,
            // e.g. guild Alpha gives the bracketed text 7032 followed by Alpha.
            if (!string.IsNullOrEmpty(guildName))
            {
                str = string.Format("{0}{1}", guildNamePre, guildName);
            }
            hudComp.SetTextByID(ghtextID, str);
            // The return only reflects whether a guild name exists, so the guild line takes layout
            // space exactly when there is text.
            return !string.IsNullOrEmpty(guildName);
        }
        
        private bool SetServerName(string name)
        {
            // The server line is visible in a cross-server scene (serverType above 0), during an
            // invasion, or when the actor's server is not the local one; any one of these is
            // enough.
            bool showServername = false;//是否可以显示
            string color = ColorString.blue;
            if (CrossManager.Instance.serverType > 0)
            {
                //在跨服活动场景
                showServername = true;
            }
            else if (CrossManager.Instance.IsInvadeState()){
                showServername = true;
            }
            else
            {
                if (!CrossManager.Instance.IsLocalServer(actor.ActData.serverId))
                {
                    showServername = true;
                }
            }

            string showTxt = string.Empty;
            if (showServername && !string.IsNullOrEmpty(name))
            {
                showTxt = string.Format("{0}", name);
            }

            // Label and color. Players keep blue and get a label only from the block below. Other
            // actors during an invasion are green with label 203705 on the invading side and red
            // otherwise; outside an invasion they are red on the invading side and green
            // otherwise.
            string serverType = null;
            if (actor.ActData.IsPlayer)
            {

            }
            else if (CrossManager.Instance.IsInvadeState())
            {
                if (actor.ActData.invadeID == (int)EInvadeSide.invade)
                {
                    serverType = TextTable.GetTextByID(203705);
                    color = ColorString.green;
                }
                else
                {
                    color = ColorString.red;
                }
            }
            else if (actor.ActData.invadeID == (int)EInvadeSide.invade){
                color = ColorString.red;
            }
            else
            {
                color = ColorString.green;
            }
            // On the home scene (serverType 0) the label is replaced. During an invasion it is
            // 203704 for the local server and 203705 for others; otherwise the local server gets
            // no label and others get 203705. In a cross-server scene only the non-player invasion
            // branch above can set a label.
            if (CrossManager.Instance.serverType == 0)
            {
                if (CrossManager.Instance.IsInvadeState())
                {
                    serverType = CrossManager.Instance.serverId == actor.ActData.serverId ? TextTable.GetTextByID(203704) : TextTable.GetTextByID(203705);
                }
                else
                {
                    serverType = CrossManager.Instance.serverId == actor.ActData.serverId ? null : TextTable.GetTextByID(203705);
                }
            }
            // With a label the text becomes <color='#color'>[label]name</color>; without one, the
            // plain name or empty text is shown.
            if (showServername && !string.IsNullOrEmpty(serverType))
            {
                showTxt = string.Format("<color='#{0}'>[{1}]{2}</color>", color, serverType, showTxt);
            }
            hudComp.SetTextByID(txt_server_name, showTxt);
            // Returns the visibility decision even when the name is empty, so the line still takes
            // its gap in SetPos.
            return showServername;
        }

        public bool SetEnergyImg()
        {
            bool show = false;
            if (actor != null)
            {
                // Only intrusionState 1 or 2 shows the energy image; a null actor hides it.
                show = (actor.ActData.intrusionState == 1 || actor.ActData.intrusionState == 2);
            }
            if (show)
            {
                string icon = IntrutionTable.GetIcon(actor.ActData.intrusionState);
                // An empty icon leaves the previous sprite in place, but the element is still
                // activated.
                if (!string.IsNullOrEmpty(icon))
                {
                    hudComp.SetImageSpriteByID(energy_img, icon);
                }
            }
            hudComp.SetIDActive(energy_img, show);
            return show;
        }

        /// <summary>
        /// Loaded callback: stores the real instance, reapplies any text built while the resource
        /// was still loading and fills every line.
        /// </summary>
        private void UILoaded(string compName, UICompInstance compInstance)
        {
            hudComp = compInstance;
            // Puts the last built name into the new instance. ShowData, which needs the loaded
            // hudComp, then rebuilds all lines.
            SetData();
            ShowData(actor);
        }

        private void SetData()
        {
            if (!string.IsNullOrEmpty(overHeadContent) && hudComp != null)
            {
                hudComp.SetTextByID(textID, overHeadContent);
            }
        }

        private bool ShowDropBelong()
        {
            // Shown when the actor owns the drop or occupies a totem, with either flag equal to 1.
            bool showDrop = actor.ActData.dropOwner == 1 || actor.ActData.totemOccpuant == 1;
            hudComp.SetIDActive(drop_1, showDrop);
            hudComp.SetIDActive(drop_2, showDrop);
            hudComp.SetIDActive(drop_3, showDrop);
            return showDrop;
        }
        //显示离线挂机
        private bool ShowOffLineHang()
        {
            // Only a hangup value of exactly 1 shows the offline-hang text.
            bool showHangUp = actor.ActData.hangup == 1;
            hudComp.SetIDActive(txt_hang, showHangUp);
            return showHangUp;
        }





        private void showServerName()
        {
            // Forces the server-name element active regardless of what SetServerName decided.
            bool show = true;
            hudComp.SetIDActive(txt_server_name, show);
        }
        
        private string GetTitleColor(Actor actor)
        {
            // Priority: red-name state 1 wins. During a story, green marks an actor in a marriage
            // story. Otherwise green marks the actor under player control and white marks the
            // rest.
            if (isRedNameState == 1)
            {
                return "#FF4141";
            }
            if (StoryManager.Instance.IsPlaying())
            {
                return actor.IsInMarryStory ? "#49FF70FF" : ColorString.white2S;
            }
            return actor.IsUnderPlayControl ? "#49FF70FF" : ColorString.white2S;
        }

        private void OnRedNameStateChange()
        {
            SetBaseName();
        }

        private void SetBaseName()
        {
            if (hudComp != null)
            {
                string titleStr = null;
                string color = GetTitleColor(actor);
                // A title becomes a tagged token whose first field is its length plus 9 in three
                // digits. For example, title Hero (4 characters) gives [013#01#Hero#s]. No title
                // leaves the token empty.
                if (!string.IsNullOrEmpty(actor.ActData.titleName))
                {
                    titleStr = actor.ActData.titleName;
                    titleStr = string.Format("[{0:D3}#{1:D2}#{2}#s]", titleStr.Length + 9, 1, titleStr);
                }
                else
                {
                    titleStr = string.Empty;
                }

                // The peak-level icon string, when not empty, is wrapped in the same token form
                // and placed after the nickname.
                string peakLvlStr = PeakLvlTable.GetPeakLvlIcon(actor.ActData.Level);
                if (peakLvlStr != string.Empty)
                {
                    peakLvlStr = string.Format("[{0:D3}#{1:D2}#{2}#s]", peakLvlStr.Length + 9, 1, peakLvlStr);
                }
                // The final text is the color-wrapped title token, nickname and peak token, in
                // that order. It is kept in overHeadContent so UILoaded's SetData can reapply it.
                overHeadContent = string.Format("<color={0}>{1}{2}{3}</color>", color, titleStr, nickname, peakLvlStr);
                hudComp.SetTextByID(textID, overHeadContent);
                // Stores the raw titleName, which OnLateProcess compares to see a new title.
                lastTitleName = actor.ActData.titleName;
            }
        }

        /// <summary>
        /// 在LateUpdate之后调用，直接更新UI位置
        /// </summary>
        public override void OnLateProcess()
        {
            if (actor == null) return;
            float riderHeight = 0f;
            // Mounted or transformed actors get Config.riderHeight added to the head height.
            if (actor.IsOnRider || actor.IsInTransState()) riderHeight = Core.Config.riderHeight;
            int showRedNameState = actor.ActData.showRedname;
            // The name is rebuilt only when showRedname changes, so its color follows the red-name
            // state without rewriting the text every frame.
            if (showRedNameState != isRedNameState)
            {
                isRedNameState = showRedNameState;
                OnRedNameStateChange();
            }
            // The head point is the actor position raised by riderHeight plus ActData.Height, then
            // converted to screen space.
            float zHight = riderHeight + actor.ActData.Height;
            Vector3 realHeadPos = actor.Pos + new Vector3(0, zHight, 0);
            Vector3 wp = HUDManager.Instance.ChangeWorldPosToScreenPos(realHeadPos);
            if (hudComp != null)
            {
                Vector2 pos = new Vector2(wp.x, wp.y);
                hudComp.SetGOPos(pos);
            }

            string title = actor.ActData.titleName;
            // Compares against the raw title stored by SetBaseName, so a title change redraws the
            // name on the next frame.
            if (!string.Equals(title, lastTitleName))
            {
                SetBaseName();
            }
            // Lines are laid out every frame from the current screen point, using the visibility
            // flags from the last ShowData; the Vector3 passes as a Vector2, dropping z.
            SetPos(wp);
            CheckBubble();
            
        }

        /// <summary>
        /// Story variant of OnLateProcess: the same red-name, title, layout and bubble steps, but
        /// the head point comes from GetActorPos with a side offset.
        /// </summary>
        public void OnStroyLateProcess(int storyid, int main)
        {
            if (actor == null)
                return;
            int showRedNameState = actor.ActData.showRedname;
            if (showRedNameState != isRedNameState)
            {
                isRedNameState = showRedNameState;
                OnRedNameStateChange();
            }
            Vector3 realHeadPos = GetActorPos(storyid, main);
            Vector3 wp = HUDManager.Instance.ChangeWorldPosToScreenPos(realHeadPos);
            if (hudComp != null)
            {
                Vector2 pos = new Vector2(wp.x, wp.y);
                hudComp.SetGOPos(pos);
            }
            
            string title = actor.ActData.titleName;
            if (!string.Equals(title, lastTitleName))
            {
                SetBaseName();
            }
            SetPos(wp);
            CheckBubble();
        }

        public Vector3 GetActorPos(int storyid, int main)
        {
            // Same head height as OnLateProcess, shifted 0.5 along x: left when main is 0, right
            // for any other value.
            float riderHeight = 0f;
            if (actor.IsOnRider || actor.IsInTransState()) riderHeight = Core.Config.riderHeight;
            float zHight = riderHeight + actor.ActData.Height;
            Vector3 realPos = actor.Pos;
            if(main ==0)
            {
                realPos = actor.Pos + new Vector3(-.5f, zHight, 0);
            }
            else
            {
                realPos = actor.Pos + new Vector3(0.5f, zHight, 0);
            }
            return realPos;
        }
        
        public override void Hide()
        {
            base.Hide();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Matches the AddListener in the constructor, so a destroyed component gets no more
            // honor notifications.
            NotificationManager.Instance.RemoveListener(ENotificationInfo.UpdateIfShowHonor, ShowData);
        }

        public void initLineData()
        {
            // The null checks make the static tables fill once per process; later constructors
            // reuse them.
            if (lineInterval == null)
            {
                lineInterval = new Dictionary<LineType, float>();
                lineInterval.Add(LineType.offline, textSize);
                lineInterval.Add(LineType.name, textSize);
                lineInterval.Add(LineType.marry, textSize);
                lineInterval.Add(LineType.guild, textSize);
                // Text lines use textSize (25) as their gap, while honor, drop and energy lines
                // use their own. drop_3 adds nothing, so it sits where the stack has reached.
                lineInterval.Add(LineType.honor, 40);
                lineInterval.Add(LineType.drop_1, 57);
                lineInterval.Add(LineType.drop_2, 35);
                lineInterval.Add(LineType.drop_3, 0);
                lineInterval.Add(LineType.server, textSize);
                lineInterval.Add(LineType.energy, 66);                
            }
            if (lineCompName == null)
            {
                lineCompName = new Dictionary<LineType, string>();
                lineCompName.Add(LineType.offline, txt_hang);
                lineCompName.Add(LineType.name, playerhudID);
                lineCompName.Add(LineType.marry, txt_marry);
                lineCompName.Add(LineType.guild, ghtextID);
                lineCompName.Add(LineType.honor, img_honor);
                lineCompName.Add(LineType.drop_1, drop_1);
                lineCompName.Add(LineType.drop_2, drop_2);
                lineCompName.Add(LineType.drop_3, drop_3);
                lineCompName.Add(LineType.server, txt_server_name);
                lineCompName.Add(LineType.energy, energy_img);
            }
        }

        private void SetLineState(LineType type, bool show)
        {
            // Built lazily with every line from offline to energy set to false, so SetPos can look
            // up each one.
            if (lineShowState == null)
            {
                lineShowState = new Dictionary<LineType, bool>();
                for (int i = (int)LineType.offline; i < (int)LineType.MAX; i++)
                {
                    lineShowState.Add((LineType)i, false);
                }
            }
            lineShowState[type] = show;
        }

        /// <summary>
        /// 设置UI偏移
        /// </summary>
        private void SetPos(Vector2 screenPos)
        {
            // Stacks visible lines upward from the screen point in enum order. Each shown line is
            // placed its own scaled gap above the height reached so far, then that gap is added.
            // At scale 1 with name, guild and honor shown: name at y+25, guild at y+50, honor at
            // y+90. Hidden lines and missing elements add nothing.
            float curHeight = 0f;
            if (hudComp == null)
                return;            
            for (int i = (int)LineType.offline; i < (int)LineType.MAX; i++)
            {                
                LineType type = (LineType)i;
                float height = lineInterval[type];
                string comp = lineCompName[type];
                if (lineShowState.ContainsKey(type))
                {
                    bool show = lineShowState[type];
                    if (show)
                    {
                        UIComponent uiComponent = hudComp.GetViewByID(comp);
                        if (uiComponent != null)
                        {
                            // Gaps are scaled by UIRoot.ScaleFactorBaseOn720 before use, so both
                            // the placement and the running height follow the UI scale.
                            height = height * UIRoot.ScaleFactorBaseOn720;
                            uiComponent.SetGoPos(new Vector2(screenPos.x, screenPos.y + height + curHeight));
                            curHeight += height;
                        }
                    }
                }
            }
        }
    }
}
