/*
 * Join row pairing a user with a password reset question and that user's answer. ParentId and
 * JoinId are stored as the UserId and QuestionId columns. UserId, User, QuestionId and Question
 * are unmapped aliases over them, for serialization and display. The name properties return empty
 * text when the related entity is not loaded.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Miroro.Common.Core.Model;

namespace Iris.Core.Model
{
	[Description("User Reset Password Question"), DataContract]
    public class UserResetQuestion : ModelChildJoin<User, ResetQuestion>
    {
        [Column("UserId", Order = 1)]
        public override int ParentId { get; set; }

        /// <summary>
        /// The inherited join id is stored in the QuestionId column, second after UserId.
        /// </summary>
        [Column("QuestionId", Order = 2)]
        public override int JoinId { get; set; }
        
        [NotMapped]
        [Display(Name = "User"), DataMember]
        public int UserId
        {
            get { return ParentId; }
            set { ParentId = value; }
        }

        [NotMapped, JsonIgnore]
        public User User
        {
            get { return Parent; }
            set { Parent = value; }
        }

        [NotMapped]
        [Display(Name = "User")]
        public string UserName
        {
            get { return Parent == null ? string.Empty : Parent.Name; }
        }

        /// <summary>
        /// Alias for JoinId: setting QuestionId sets the stored question id.
        /// </summary>
        [NotMapped]
        [Required]
        [Display(Name = "Question"), DataMember]
		[ViewOptions(Tooltip = "Select a Password Reset Question.")]
        public int QuestionId
        {
            get { return JoinId; }
            set { JoinId = value; }
        }

        /// <summary>
        /// Alias for Join, the loaded ResetQuestion, excluded from JSON so only the id is sent.
        /// </summary>
        [NotMapped, JsonIgnore]
		[ViewOptions(Tooltip = "Select a Password Reset Question.")]
        public ResetQuestion Question
        {
            get { return Join; }
            set { Join = value; }
        }

        [NotMapped]
		[ViewOptions(Tooltip = "Select a Password Reset Question.")]
        [Display(Name = "Question")]
        public string QuestionName
        {
            // Empty rather than null when the question is not loaded.
            get { return Join == null ? string.Empty : Join.Name; }
        }

        /// <summary>
        /// Required and limited to 150 characters, and serialized through DataMember.
        /// </summary>
        [Required, StringLength(150), DataMember]
		[ViewOptions(Tooltip = "Please enter an answer for the Password Reset Question.")]
        public string Answer { get; set; }
    }
}
