/*
 * Contract for shell sessions keyed by subscription id: callers subscribe for a host and template,
 * write lines into the session and later unsubscribe, while output comes back through
 * SshResponseEvent.
 */
using System;

namespace ServerManagerLibrary
{
    public interface ISshShellObject
    {
        void SubscribeToShell(object sender, UInt32 subscriptionId, UInt32 hostId, UInt32 templateId);
        void UnSubscribeFromShell(object sender, UInt32 subscriptionId);
        event SshResponseEventDelegate SshResponseEvent;

        void WriteLine(object sender, UInt32 subscriptionId, string line);
    }
}
