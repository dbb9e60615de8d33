/*
 * Builds RUN_TEST_METHOD commands naming a test class and method, with no argument, one string, or
 * an object array. For an object array each element becomes a type-name parameter and a value
 * parameter indexed by position, with values flattened to strings or string arrays. Blocking is
 * chosen per command.
 */
using System;
using Rennetor.CommunicationUtil;

namespace IxteTia.Bridge
{
    /**
     * Runs a method in some class in the desktop or the renderer process both for
     * server testing, for example in the integration tests.
     */
    public class RunTestMethodCommand : Rennetor.Command.BridgeCommand
    {
        /// <summary>
        /// Each constructor overwrites this default with its own isBlocking argument.
        /// </summary>
        private bool isBlocking = true;

        public RunTestMethodCommand(string testClass, string testMethod, bool isBlocking) : base(Rennetor.Command.BridgeCommand.CommandType.RUN_TEST_METHOD)
        {
            this.isBlocking = isBlocking;
            AddParameter("TestClass", testClass);
            AddParameter("TestMethod", testMethod);
        }
        /// <summary>
        /// Sends the single argument under Argument, with no count or type parameters.
        /// </summary>
        public RunTestMethodCommand(string testClass, string testMethod, bool isBlocking, string argument) : base(Rennetor.Command.BridgeCommand.CommandType.RUN_TEST_METHOD)
        {
            this.isBlocking = isBlocking;
            AddParameter("TestClass", testClass);
            AddParameter("TestMethod", testMethod);
            AddParameter("Argument", argument);
        }

        public RunTestMethodCommand(string testClass, string testMethod, bool isBlocking, object[] args) : base(Rennetor.Command.BridgeCommand.CommandType.RUN_TEST_METHOD)
        {
            this.isBlocking = isBlocking;
            AddParameter("TestClass", testClass);
            AddParameter("TestMethod", testMethod);
            // A null array is sent as zero arguments rather than raising an error.
            int numberOfArguments = 0;
            if (null != args)
            {
                numberOfArguments = args.Length;
            }
            AddParameter("ArgumentCount", numberOfArguments);
            for (int i = 0; i < numberOfArguments; i++)
            {
                // Only the short type name is sent, such as Int32 or Double[]; a null element
                // throws at GetType, so every element must be non-null.
                AddParameter("ArgumentType_" + i, args[i].GetType().Name);
                // Jagged string arrays are the one nested type passed through as they are.
                if (args[i] is string[][])
                {
                    AddParameter("ArgumentValue_" + i, (string[][])args[i]);
                }
                else if (args[i].GetType().IsArray)
                {
                    Array argsArray = args[i] as Array;
                    // Sized to the outer length; every branch below fills it with one string per
                    // element.
                    string[] array = new string[argsArray.Length];
                    if (args[i] is int[][])
                    {
                        int[][] ia2 = (int[][])args[i];
                        for (int j = 0; j < ia2.Length; j++)
                        {
                            System.Text.StringBuilder sb = new System.Text.StringBuilder();
                            // Each inner int array becomes its length followed by its values,
                            // space-separated: {4, 7} gives "2 4 7".
                            sb.Append(ia2[j].Length);
                            for (int k = 0; k < ia2[j].Length; k++)
                            {
                                sb.Append(' ').Append(ia2[j][k]);
                            }
                            array[j] = sb.ToString();
                        }
                    }
                    else if (args[i] is double[])
                    {
                        double[] da = args[i] as double[];
                        for (int j = 0; j < da.Length; j++)
                        {
                            // Special values get fixed spellings; other doubles use ToString,
                            // which follows the current culture.
                            if (Double.IsPositiveInfinity(da[j]))
                            {
                                array[j] = "Infinity";
                            }
                            else if (Double.IsNegativeInfinity(da[j]))
                            {
                                array[j] = "-Infinity";
                            }
                            else if (Double.IsNaN(da[j]))
                            {
                                array[j] = "NaN";
                            }
                            else
                            {
                                array[j] = da[j].ToString();
                            }
                        }
                    }
                    else
                    {
                        // Multidimensional arrays are rejected; other one-dimensional arrays use
                        // each element's ToString.
                        if (argsArray.Rank != 1)
                        {
                            throw new ArgumentException("Unsupported argument type in RunTestMethod!");
                        }
                        for (int j = 0; j < argsArray.Length; j++)
                        {
                            array[j] = argsArray.GetValue(j).ToString();
                        }
                    }
                    AddParameter("ArgumentValue_" + i, array);
                }
                else
                {
                    // Any non-array argument is sent as its ToString text.
                    AddParameter("ArgumentValue_" + i, args[i].ToString());
                }
            }
        }

        public override Rennetor.Command.BridgeCommand.Channel GetLogicalCommunicationChannel()
        {
            if (!isBlocking)
                return Rennetor.Command.BridgeCommand.Channel.RENDERER_COMMAND_PRIORITY;
            else
                return Rennetor.Command.BridgeCommand.Channel.BLOCKING;
        }
    }
}
