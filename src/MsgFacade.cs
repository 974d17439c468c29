/*
 * Broadcasts messages to each registered MsgRegister: Register and DeRegister keep a list without
 * duplicates, and SendMsg calls HandMsg on each entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 消息转发
/// </summary>
public static class MsgFacade {
    /// <summary>
    /// 存储所有要监听该消息的类
    /// </summary>
    static List<MsgRegister> registers = new List<MsgRegister>();

    /// <summary>
    /// 注册监听
    /// </summary>
    public static void Register(MsgRegister item) {
        if (registers.Contains(item))
            return;

        registers.Add(item);
    }

    /// <summary>
    /// 解除监听
    /// </summary>
    public static void DeRegister(MsgRegister item) {
        if (!registers.Contains(item))
            return;

        registers.Remove(item);
    }

    /// <summary>
    /// 发布消息
    /// </summary>
    public static void SendMsg(MsgType msgType, object body = null) {
        // Walking backward lets the current entry be removed, here or by a handler deregistering
        // itself, without shifting entries not yet visited.
        for (int i = registers.Count - 1; i >= 0; i--) {
            // Null entries are dropped here instead of being called.
            if (registers[i] != null)
                registers[i].HandMsg(msgType, body);
            else
                registers.RemoveAt(i);
        }
    }
}
