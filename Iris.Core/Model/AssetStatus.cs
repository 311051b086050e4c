/*
 * Models an asset status whose key is backed by the AssetStatusType enum, with a Copy that fills a
 * new AssetStatus from this one.
 */
using Miroro.Common.Core.Model;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Web;

namespace Iris.Core.Model
{
    [DataContract]
    [Description("Asset Status")]
    public class AssetStatus : ModelEntity
    {
        [System.ComponentModel.DataAnnotations.EnumDataType(typeof(AssetStatusType))]
        [System.ComponentModel.DataAnnotations.Key]
        [DataMember]
        public override Int32 Id { get { return (Int32)this.Type; } set { this.Type = (AssetStatusType)value; } }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public AssetStatusType Type { get; set; }

        public override ModelEntity Copy(bool deep = true, bool keepIds = true)
        {
            AssetStatus newEntity = new AssetStatus();
            newEntity.Copy(this, deep, keepIds);
            return newEntity;
        }
    }
}
