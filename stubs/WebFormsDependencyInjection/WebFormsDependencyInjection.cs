// Stand-in for Microsoft.AspNet.WebFormsDependencyInjection(.Unity), which isn't served: AddUnity
// creates the Unity container, and since Mono's System.Web has no WebObjectActivator, the C#
// compiler provider below (registered in web.config) makes each generated page class whose base
// class has no parameterless constructor call base(...) with its parameters taken from the container.
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using System.Web;
using Unity;

namespace Microsoft.AspNet.WebFormsDependencyInjection
{
  public class UnityCSharpCodeProvider : Microsoft.CSharp.CSharpCodeProvider
  {
    public static IUnityContainer Container { get; internal set; }

    public static object Resolve(Type tipo)
    {
      return Container.Resolve(tipo);
    }

    public override void GenerateCodeFromCompileUnit(CodeCompileUnit compileUnit, TextWriter writer, CodeGeneratorOptions options)
    {
      foreach (CodeNamespace ns in compileUnit.Namespaces)
        foreach (CodeTypeDeclaration classe in ns.Types)
          InjetarConstrutor(classe);

      base.GenerateCodeFromCompileUnit(compileUnit, writer, options);
    }

    private static void InjetarConstrutor(CodeTypeDeclaration classe)
    {
      var tipoBase = classe.BaseTypes.Cast<CodeTypeReference>()
                           .Select(referencia => AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(referencia.BaseType, false)).FirstOrDefault(t => t != null))
                           .FirstOrDefault(t => t != null && t.IsClass);
      if (tipoBase == null || tipoBase.GetConstructor(Type.EmptyTypes) != null)
        return;

      var parametros = tipoBase.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First().GetParameters();
      foreach (var construtor in classe.Members.OfType<CodeConstructor>().Where(c => c.Parameters.Count == 0))
        foreach (var parametro in parametros)
          construtor.BaseConstructorArgs.Add(new CodeCastExpression(parametro.ParameterType,
              new CodeMethodInvokeExpression(new CodeTypeReferenceExpression(typeof(UnityCSharpCodeProvider)), "Resolve", new CodeTypeOfExpression(parametro.ParameterType))));
    }
  }
}

namespace Microsoft.AspNet.WebFormsDependencyInjection.Unity
{
  public static class HttpApplicationExtensions
  {
    public static IUnityContainer AddUnity(this HttpApplication application)
    {
      UnityCSharpCodeProvider.Container = new UnityContainer();
      return UnityCSharpCodeProvider.Container;
    }
  }
}
