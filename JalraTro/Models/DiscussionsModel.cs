/*
 * Calls the discussion endpoints of the web API. Each static method posts to its own path through
 * RestService.PostAsync and awaits the result. Request bodies are anonymous objects whose member
 * names come from the arguments.
 */
using JalraTro.Services;
using System.Threading.Tasks;
using System;

namespace JalraTro.Models;

public class DiscussionsModel
{
    public static async Task<PeerDiscussionResults> GetDiscussions()
    {
        // The list request carries no parameters, so an empty string is posted as the body.
        return await RestService.PostAsync<PeerDiscussionResults>("/WebAPI.mvc/Mobile/JalraTro/Discussions", string.Empty);
    }

    public static async Task<PeerDiscussion> GetDiscussion(int discussionId)
    {
        var json = new { discussionId };
        return await RestService.PostAsync<PeerDiscussion>("/WebAPI.mvc/Mobile/JalraTro/Discussion", json);
    }

    public static async Task<PeerDiscussion> SendDiscussionReply(Guid toPersonGuid, string message, int discussionId)
    {
        // The recipient goes out under the member name aPersonGuid.
        var json = new { aPersonGuid = toPersonGuid, message, discussionId };
        return await RestService.PostAsync<PeerDiscussion>("/WebAPI.mvc/Mobile/JalraTro/DiscussionReply", json);
    }

    public static async Task DiscussionRead(int discussionId)
    {
        var json = new { discussionId };
        await RestService.PostAsync<PeerDiscussion>("/WebAPI.mvc/Mobile/JalraTro/DiscussionRead", json);
    }
}
