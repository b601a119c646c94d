/*
 * Plain holders whose public fields are filled from JSON replies; PhpReqResDealer parses
 * HttpRspInfo, branching on state and keeping url, opurl and data on success.
 */
using System;

namespace EVVONEX.Core {
    public class HttpRspInfo {
        public string state = null;
        public string info = null;
        public string data = null;
        public string url = null;
        public string opurl = null;
        public HttpRspInfo() {
        }
    }

    public class ObbMessage {
        public string msgName = null;
        public int data = 0;
        public ObbMessage() {

        }
    }

    public class HttpForceRspInfo {
        public string state = null;
        public string info = null;
        public ForceUpdateData data;
        public HttpForceRspInfo() {

        }
    }

    /// <summary>
    /// Marked Serializable so that JsonUtility can fill it as the nested data field of
    /// HttpForceRspInfo.
    /// </summary>
    [Serializable]
    public class ForceUpdateData {
        public string version;
        public string type;
        public string url;
        public ForceUpdateData() {

        }
    }
}
