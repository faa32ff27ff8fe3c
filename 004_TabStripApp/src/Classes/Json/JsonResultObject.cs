/*
 * Carries a result code, a message and two pairs of string lists through get-only properties. The
 * constructor stores the exact list references passed in, so later changes made to those lists
 * through another reference show through here.
 */
using System;
using System.Collections.Generic;

namespace TabStripApp.Classes.Json
{
    public class JsonResultObject
    {
        public int Code { get; }

        public String Message { get; }

        public List<String> Keys { get; }

        public List<String> Values { get;}

        public List<String> Parameters { get;}

        public List<String> ParameterValues { get;}

        public JsonResultObject(int code, String message, List<String> keys, List<String> values, List<String> parameters, List<String> parameterValues)
        {
            this.Code = code;
            this.Message = message;
            this.Keys = keys;
            this.Values = values;
            this.Parameters = parameters;
            this.ParameterValues = parameterValues;
        }
    }
}
