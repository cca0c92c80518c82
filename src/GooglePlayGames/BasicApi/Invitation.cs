using System;
using System.Linq;
using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames.BasicApi
{
    /**
	 * Delegate declaration for notifying that an invitation was received from
	 * the invitation manager.
	 */
    public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);
}
