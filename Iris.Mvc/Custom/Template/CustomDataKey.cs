namespace Iris.Mvc.Custom.Template
{
    public enum CustomDataKey
    {
        AvailableOrgs,
        CurrentOrgId
    }
}
