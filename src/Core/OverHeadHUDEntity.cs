using UnityEngine;
using EVVONEX.UI;
/*
/// <summary>
/// 功能详述:头顶显示的UI对象管理
/// 创建时间: 2015-1-12
/// </summary>
*/
namespace EVVONEX.Core
{
    /// <summary>
    /// Links one overhead HUD component to the actor it belongs to and its HUD type.
    /// </summary>
    public class OverHeadHUDEntity
    {
        // HUD属于的对象
        public Actor belongActor = null;
        // 头顶的功能UI
        public HUDUIComp hudUI = null;
        // HUD类型
        public EHUDType hudType;
    }        
}   //namespace EVVONEX.Core
