/*
 * Forwards named events to EventTracker, with an optional dictionary of string parameters. It also
 * sends an "OnlineTime" event each time a minute of wall-clock time has passed, checked by
 * per-frame FrameUpdate calls after Init sets the starting time.
 */
using System;
using System.Collections.Generic;
using LF.Unity;
using ZALRIZA;

// 统计管理器
public class StatsManager : Singleton<StatsManager>
{
    // 上次发送的时间
    private long _lastSendTime;
    /// <summary>
    /// One minute in DateTime ticks.
    /// </summary>
    private const long _AMinute = TimeSpan.TicksPerMinute;

    public void Init()
    {
        _lastSendTime = DateTime.Now.Ticks;
    }

    /// <summary>
    /// 记录统计事件
    /// </summary>
    /// <param name="eventName"></param>
    public void LogEvent(string eventName)
    {
        EventTracker.Track(eventName);
    }

    public void LogEvent2(string eventName, Dictionary<string, string> dic = null)
    {
        if (dic != null)
        {
            EventTracker.Track(eventName, dic);
        }
        else
        {
            EventTracker.Track(eventName);
        }
    }

    // 每帧调用
    public void FrameUpdate()
    {
        var nowTime = DateTime.Now.Ticks;
        // Time is measured from the last send rather than stepped in fixed minutes, so a long
        // pause gives one event, not several.
        if (nowTime - _lastSendTime < _AMinute)
        {
            return;
        }

        LogEvent("OnlineTime");
        _lastSendTime = nowTime;
    }
}
