using System;

using Autodesk.Navisworks.Api;
using Autodesk.Navisworks.Api.Interop;
using Autodesk.Navisworks.Api.Interop.ComApi;
using Autodesk.Navisworks.Api.Plugins;

namespace Autodesk.Navisworks.Internal.ApiImplementation
{
    /// <summary>
    /// Only assemblies may carry it, and at most once, so each assembly has no more than one
    /// notice.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = false)]
    public sealed class AutodeskCopyrightAttribute : System.Attribute
    {
        #region Properties
        /// <summary>
        /// The getter returns the same literal on every call. There is no setter and no backing
        /// field, so the text cannot change at runtime.
        /// </summary>
        public string Text { get { return "Copyright 2010 Autodesk, Inc.  All rights reserved. This computer source code and related instructions and comments are the unpublished confidential and proprietary information of Autodesk, Inc. and are protected under United States and foreign intellectual property laws. They may not be disclosed to, copied or used by any third party without the prior written consent of Autodesk, Inc."; } }
        #endregion
    }
}
