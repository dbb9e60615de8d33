/*
 * Reads and edits named variables on an expression object held by the engine, with each call being
 * a single RunMethod that sends the variable name first. The setters, clear, remove and rename
 * return the engine result cast to ExpressionBase, so calls can be chained. get, the one-argument
 * descr and varnames return plain values instead.
 */
using System;

using VelteLix.Engine;

namespace VelteLix
{
		public class ExpressionBaseImpl : ModelEntityImpl, ExpressionBase
		{
			
			internal ExpressionBaseImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
			{
			}
			
			public ExpressionBase clear()
			{
                return (ExpressionBase)APIEngine.RunMethod(this, "clear");
			}
			

			/// <summary>
			/// With one argument descr only reads the description. The two-argument overload below
			/// writes it and returns the expression object.
			/// </summary>
			public String descr(String var)
			{
                return (String)APIEngine.RunMethod(this, "descr", (int)APIConstants.PLString, var);
			}
			

			public ExpressionBase descr(String var, String descr)
			{
                return (ExpressionBase)APIEngine.RunMethod(this, "descr", (int)APIConstants.PLString, var, (int)APIConstants.PLString, descr);
			}
			

			public String get(String var)
			{
                return (String)APIEngine.RunMethod(this, "get", (int)APIConstants.PLString, var);
			}
			

			public ExpressionBase remove(String var)
			{
                return (ExpressionBase)APIEngine.RunMethod(this, "remove", (int)APIConstants.PLString, var);
			}
			

			public ExpressionBase rename(String oldName, String newName)
			{
                return (ExpressionBase)APIEngine.RunMethod(this, "rename", (int)APIConstants.PLString, oldName, (int)APIConstants.PLString, newName);
			}
			

			public ExpressionBase set(String var, String expr)
			{
                return (ExpressionBase)APIEngine.RunMethod(this, "set", (int)APIConstants.PLString, var, (int)APIConstants.PLString, expr);
			}
			

			/// <summary>
			/// The Double overloads tag the value as PLDouble, so the engine receives a number. The
			/// String overloads send the expression as text under PLString.
			/// </summary>
			public ExpressionBase set(String var, Double expr)
			{
                return (ExpressionBase)APIEngine.RunMethod(this, "set", (int)APIConstants.PLString, var, (int)APIConstants.PLDouble, expr);
			}
			

			public ExpressionBase set(String var, String expr, String descr)
			{
                return (ExpressionBase)APIEngine.RunMethod(this, "set", (int)APIConstants.PLString, var, (int)APIConstants.PLString, expr, (int)APIConstants.PLString, descr);
			}
			

			public ExpressionBase set(String var, Double expr, String descr)
			{
                return (ExpressionBase)APIEngine.RunMethod(this, "set", (int)APIConstants.PLString, var, (int)APIConstants.PLDouble, expr, (int)APIConstants.PLString, descr);
			}
			

			public String[] varnames()
			{
                // The cast to String[] throws InvalidCastException if the engine returns another
                // array type. A null result passes through as null.
                return (String[])APIEngine.RunMethod(this, "varnames");
			}
			
		}
}
