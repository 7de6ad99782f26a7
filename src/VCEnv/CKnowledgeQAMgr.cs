/*
 * The questions of the open knowledge point (提问功能): entering a knowledge point asks the server
 * for its questions (Book/GetBookNodeSubjects through PostMgr.GetSubjects) and keeps them; leaving it
 * drops them.
 */
using System.Collections.Generic;
using LitJson;

namespace VCEnv
{
    public class CKnowledgeQAMgr
    {
        private static CKnowledgeQAMgr _instance;
        /// <summary>
        /// Created on first access; every caller then shares this instance and its list.
        /// </summary>
        public static CKnowledgeQAMgr instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new CKnowledgeQAMgr();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Id of the point whose questions are held; -1 means none.
        /// </summary>
        private int m_KID = -1;
        private List<JsonData> m_Questions = new List<JsonData>();

        public List<JsonData> Questions
        {
            get { return m_Questions; }
        }

        public void OnEnterKnoledge()
        {
            // Questions stays empty until the server's reply arrives.
            m_Questions.Clear();
            m_KID = CUserInfoManager.instance.m_CurrKID;
            // The id is captured to match the reply against the point still open.
            int kid = m_KID;
            Singleton<PostMgr>.GetInst().GetSubjects(kid.ToString(), (JsonData json) =>
            {
                // A reply is dropped after leaving or switching points, where kid no longer equals
                // m_KID, or when its code is not 0.
                if (json == null || kid != m_KID || int.Parse(json.TryParse("code")) != 0)
                {
                    return;
                }
                JsonData data = json["data"];
                for (int i = 0; i < data.Count; i++)
                {
                    m_Questions.Add(data[i]);
                }
            });
        }

        public void OnExitKnoledge()
        {
            m_KID = -1;
            m_Questions.Clear();
        }
    }
}
