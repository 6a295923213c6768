/*
 * Gives the layout page an ExecuteAsync that drives a hand-written async state machine, plus two
 * properties that Razor fills by injection. ExecuteAsync links a builder and the page to the
 * machine, marks it as not started with state -1, starts it and returns the builder's Task.
 * SetStateMachine passes the boxed machine back to the builder.
 */
#pragma warning disable 1591
namespace AspNetCore
{
    using Microsoft.AspNetCore.Identity;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using WebServices.Models;

    /// <summary>
    /// What the Razor compiler gives the layout besides its markup: the injected helpers, and
    /// ExecuteAsync starting the state machine whose MoveNext writes the page.
    /// </summary>
    public partial class Views_Shared__Layout
    {
        public override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            // The machine is a struct. Start runs it on the caller's stack until an await does not
            // complete at once, and at that point the builder boxes it.
            ExecuteAsyncStateMachine __machine = default;
            __machine.__builder = global::System.Runtime.CompilerServices.AsyncTaskMethodBuilder.Create();
            __machine.__page = this;
            __machine.__state = -1;
            __machine.__builder.Start(ref __machine);
            return __machine.__builder.Task;
        }

        private partial struct ExecuteAsyncStateMachine
        {
            public int __state;
            public global::System.Runtime.CompilerServices.AsyncTaskMethodBuilder __builder;
            public Views_Shared__Layout __page;

            void global::System.Runtime.CompilerServices.IAsyncStateMachine.SetStateMachine(global::System.Runtime.CompilerServices.IAsyncStateMachine stateMachine)
            {
                // Points the builder at the boxed copy, so that resumptions work on that copy and
                // not on the local struct.
                __builder.SetStateMachine(stateMachine);
            }
        }

        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public UserManager<ApplicationUser> userManager { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IHtmlHelper<dynamic> Html { get; private set; }
    }
}
#pragma warning restore 1591
