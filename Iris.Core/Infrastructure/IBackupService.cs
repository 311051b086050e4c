/*
 * Declares backup management. It lists all or only expired backups, and creates, updates, restores
 * or removes one backup, each addressed by a timestamp string rather than a numeric id.
 */
namespace Iris.Core.Infrastructure
{

    public interface IBackupService
    {
        System.Collections.Generic.IEnumerable<Iris.Core.Infrastructure.Backup> GetAll();
        System.Collections.Generic.IEnumerable<Iris.Core.Infrastructure.Backup> GetAllExpired();
        Iris.Core.Infrastructure.Backup Get(string timestamp);
        void Create(string name, string description);
        void Update(string timestamp, string name, string description);
        void Restore(string timestamp);
        void Remove(string timestamp);
        void Cleanup();
    }
}
