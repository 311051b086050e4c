/*
 * Declares a scheduled WebEoc client. Each call takes the WebEoc model it checks, sends to or
 * purges.
 */
namespace Iris.Core.Infrastructure
{
    public interface IWebEocClient : Miroro.Common.Core.Infrastructure.IScheduledTask
    {
        bool Check(Iris.Core.Model.WebEoc webEoc, bool throwException = false);
        Iris.Core.Model.WebEocSendResults Send(Iris.Core.Model.WebEoc webEoc);
        void Purge(Iris.Core.Model.WebEoc webEoc);
    }
}
