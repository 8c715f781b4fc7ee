/*
 * Picks a random line for a mini talk message type from the entries set in the inspector. The
 * first entry whose Type matches wins, so later duplicates are ignored, and null entries are
 * skipped. An empty string comes back when there are no entries, no match, or the matching entry
 * has no messages.
 */
using Model;
using UnityEngine;

namespace Domain
{                               //메세지 타입별로 메세지 문장들을 설정해주는 config
    [CreateAssetMenu(                   
        fileName = "MiniTalkMessageConfig",
        menuName = "Game/Mini Talk/Mini Talk Message Config")]
    public sealed class MiniTalkMessageConfig : ScriptableObject
    {
        [SerializeField] private MiniTalkMessageEntry[] _entries;

        public string GetMessage(MiniTalkMessageType type)
        {
            if (_entries == null)
            {
                return string.Empty;
            }

            for (int i = 0; i < _entries.Length; i++)
            {
                MiniTalkMessageEntry entry = _entries[i];
                if (entry == null || entry.Type != type)
                {
                    continue;
                }

                string[] messages = entry.Messages;
                if (messages == null || messages.Length == 0)
                {
                    return string.Empty;
                }

                // Integer Random.Range excludes the max, so three messages give index 0, 1 or 2.
                return messages[Random.Range(0, messages.Length)];
            }

            return string.Empty;
        }

    }
}
