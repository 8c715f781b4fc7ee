/*
 * Serializable group of multi-line text messages tagged with one message type; the array is handed
 * out directly, not copied.
 */
using System;
using UnityEngine;

namespace Model
{
    [Serializable]
    public sealed class MiniTalkMessageEntry
    {
        [SerializeField]
        private MiniTalkMessageType _type;

        [TextArea]
        [SerializeField]
        private string[] _messages;

        public MiniTalkMessageType Type => _type;
        public string[] Messages => _messages;
    }
}
