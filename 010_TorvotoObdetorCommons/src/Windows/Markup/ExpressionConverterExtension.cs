/*
 * Turns its Expression string, given positionally or by name, into a new ExpressionConverter each
 * time XAML evaluates it.
 */
using System;
using System.Windows.Markup;
using Torvoto.Obdetor.Commons.Windows.Converters;

namespace Torvoto.Obdetor.Commons.Windows.Markup
{
	public sealed class ExpressionConverterExtension : MarkupExtension
	{
		static readonly ExceptionHelper exceptionHelper = new ExceptionHelper(typeof(ExpressionConverterExtension));

		string _expression;

		[ConstructorArgument("expression")]
		public string Expression
		{
			get
			{
				return _expression;
			}
			set
			{
				_expression = value;
			}
		}

		public ExpressionConverterExtension()
		{
		}

		public ExpressionConverterExtension(string expression)
		{
			_expression = expression;
		}

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			// A missing expression is raised through the exception helper under the "NoExpression"
			// key before any converter is built.
			exceptionHelper.ResolveAndThrowIf(_expression == null, "NoExpression");

			return new ExpressionConverter(_expression);
		}
	}
}
