/*
 * Value struct pairing a control handler with a type name string.
 */
using System;
using Dbasic.Controls;

namespace Dbasic
{
    public struct KnownRTC
    {
        public ITzorControl Class;
        public string Type;

        public KnownRTC(ITzorControl Class, string Type)
        {
            this.Class = Class;
            this.Type = Type;
        }
    }
}
