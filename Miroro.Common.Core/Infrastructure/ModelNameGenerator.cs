/*
 * Makes a model's name unique by appending the suffix and a rising number until the matcher
 * reports no match. The constructor compiles a getter and setter from a property expression and
 * reads any StringLength limit on that property. The counter lives on the instance and is seeded
 * only once, from the first name seen, so later models continue numbering where earlier ones
 * stopped.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;
using Miroro.Common.Core.Model;

namespace Miroro.Common.Core.Infrastructure
{
	public class ModelNameGenerator<TModel> : IModelDistinctor<TModel>
		where TModel : ModelBase
	{
		private const string _defaultSuffix = " - ";

		private readonly IModelMatcher<TModel> _matcher;
		private readonly Func<TModel, string> _nameGet;
		private readonly Action<TModel, string> _nameSet;
		private readonly int? _maximumStringLength;
		private readonly string _suffix;
		/// <summary>
		/// -1 means not yet seeded.
		/// </summary>
		private int _lastNumber;

		public ModelNameGenerator(IModelMatcher<TModel> matcher, Expression<Func<TModel, string>> nameExpression)
			: this(matcher, nameExpression, _defaultSuffix)
		{ }
		public ModelNameGenerator(IModelMatcher<TModel> matcher, Expression<Func<TModel, string>> nameExpression, string suffix)
		{
			// The expression must be a direct property access such as m => m.Name; any other body
			// makes these casts throw.
			var property = (PropertyInfo)((MemberExpression)nameExpression.Body).Member;
			var modelParameter = Expression.Parameter(typeof(TModel), "model");
			var valueParameter = Expression.Parameter(typeof(string), "value");

			_matcher = matcher;
			_suffix = suffix;
			_lastNumber = -1;
			_nameGet = nameExpression.Compile();
			_nameSet = Expression.Lambda<Action<TModel, string>>(
				Expression.Call(modelParameter, property.GetSetMethod(), valueParameter), modelParameter, valueParameter)
				.Compile();

			if (nameExpression.Body is MemberExpression)
			{
				// Inherited attributes are included; with no StringLength attribute the length is
				// not limited.
				var lengthAttribute = property.GetCustomAttribute(typeof(StringLengthAttribute), true);
				if (lengthAttribute != null)
					_maximumStringLength = ((StringLengthAttribute)lengthAttribute).MaximumLength;
			}
		}

		public void MakeDistinct(TModel model)
		{
			SetUniqueName(model);
		}

		public void SetUniqueName(TModel model)
		{
			var name = _nameGet(model);
			var unique = name;
			var uniqueBase = name;

			if (_lastNumber < 0)
			{
				// With the default suffix, 'Report - 7' gives base 'Report' and a counter of 7,
				// while plain 'Report' sets the counter to 0.
				var match = new Regex("^(.+)" + _suffix + "(\\d+)$").Match(name);
				if (match.Success)
				{
					uniqueBase = match.Groups[1].Value;
					_lastNumber = Int32.Parse(match.Groups[2].Value);
				}
				else
					_lastNumber = 0;
			}

			// The matcher must read the model's current name, or this loop never ends. A name with
			// no match stays unchanged. Example: 'Report' with 'Report' and 'Report - 1' existing
			// becomes 'Report - 1', then 'Report - 2'.
			while (_matcher.MatchExists(model))
			{
				unique = uniqueBase + _suffix + (++_lastNumber);
				// The base is cut so that base, suffix and number fill the limit exactly: with a
				// limit of 10 and number 12, ' - 12' uses 5 characters, leaving 5 for the base.
				// The shortened base is kept for later passes.
				if (_maximumStringLength != null && unique.Length > _maximumStringLength)
				{
					uniqueBase = uniqueBase.Substring(0, (_maximumStringLength - (_suffix + _lastNumber).Length).Value);
					unique = uniqueBase + _suffix + _lastNumber;
				}
				_nameSet(model, unique);
			}
		}
	}
}
