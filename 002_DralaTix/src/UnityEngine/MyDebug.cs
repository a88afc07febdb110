/*
 * Wraps UnityEngine.Debug's Log, LogError and LogWarning so that output appears only while
 * CoreManager.Inst.ShallLog is true. Each call reads CoreManager.Inst, so logging needs
 * CoreManager.Start to have run first.
 */
namespace UnityEngine {
  public static class MyDebug {
    public static void Log(object message, Object context) {
      // ShallLog is read on every call, so changing it at runtime takes effect on the next
      // message.
      if(DralaTix.Core.CoreManager.Inst.ShallLog) {
        Debug.Log(message, context);
      }
    }
    public static void Log(object message) {
      if(DralaTix.Core.CoreManager.Inst.ShallLog) {
        Debug.Log(message);
      }
    }
    public static void LogError(object message, Object context) {
      if(DralaTix.Core.CoreManager.Inst.ShallLog) {
        Debug.LogError(message, context);
      }
    }
    public static void LogError(object message) {
      if(DralaTix.Core.CoreManager.Inst.ShallLog) {
        Debug.LogError(message);
      }
    }
    public static void LogWarning(object message, Object context) {
      if(DralaTix.Core.CoreManager.Inst.ShallLog) {
        Debug.LogWarning(message, context);
      }
    }
    public static void LogWarning(object message) {
      if(DralaTix.Core.CoreManager.Inst.ShallLog) {
        Debug.LogWarning(message);
      }
    }
  }
}
