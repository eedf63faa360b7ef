/*
 * Ninject factory instance provider that chooses the text sender at run time. It resolves the app
 * settings, loads the type named by the SMS provider class path setting, and resolves that type
 * from the container. The factory method and its arguments are not used.
 */
using System;
using System.Reflection;
using Zalrivel.Sitefinity.Utils.Headless.Settings.Interfaces;
using Zalrivel.Sitefinity.Utils.Headless.SMS.Interfaces;
using Ninject.Extensions.Factory.Factory;
using Ninject.Parameters;

namespace Zalrivel.Sitefinity.Utils.Headless.SMS
{
    public class TextSenderInstanceProvider : Ninject.Extensions.Factory.IInstanceProvider
    {
        public object GetInstance(IInstanceResolver instanceResolver, MethodInfo methodInfo, object[] arguments)
        {
            var appSettings = (IUtilsAppSettings)instanceResolver.Get(typeof(IUtilsAppSettings), null, null, new IConstructorArgument[0], true);

            Type type = Type.GetType(appSettings.SMSProviderClassPath);

            return instanceResolver.Get(type, null, null, new IConstructorArgument[0], true);
        }
    }
}
