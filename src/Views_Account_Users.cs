/*
 * Renders a user-administration page for the Vue.js front end, with a role filter, a grid of
 * users, an add/edit dialog, an error dialog and a remove-confirmation dialog. ExecuteAsync writes
 * the markup in fixed order, then renders the "_VueGrid" partial, then registers a "scripts"
 * section. That section builds a Vue instance whose users, roles, subjects and subject-requiring
 * roles come from ViewBag values turned into JavaScript literals. Filtering, validation and the
 * dialog buttons all run in the browser, so the server only sets the starting data and the page
 * URL.
 */
#pragma warning disable 1591
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemAttribute(typeof(AspNetCore.Views_Account_Users), @"mvc.1.0.view", @"/Views/Account/Users.cshtml")]

namespace AspNetCore
{
    #line hidden
    using System;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;

    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"02d1708dfe5e95e659b322f28f229f2c34175aa7", @"/Views/Account/Users.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"2f5e6d09c5066806eeedde41df392ac487edfa02", @"/Views/_ViewImports.cshtml")]
    public class Views_Account_Users : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        #pragma warning disable 1998
        /// <summary>
        /// Output order is the order of the calls below. Several literal chunks end mid-word or
        /// mid-tag (for example "&lt;/singl" followed by "e-select&gt;"), so a chunk can't be moved
        /// or have writes put between it and its neighbour without breaking the HTML.
        /// </summary>
        public override async global::System.Threading.Tasks.Task ExecuteAsync()
        {
            // The title text means "Settings / Users". It is set before any output so that later
            // readers of ViewBag in the same request see it.
            ViewBag.Title = "Настройки / Пользователи";
            // The filter table binds a multi-select to filterRoles, which the filteredItems
            // computed property reads. The "Добавить" ("Add") button calls addItem on the Vue
            // instance.
            WriteLiteral(@"
<div class=""container"" id=""vue-app"" v-cloak>
    <div class=""form-horizontal"">
        <div class=""form-group row"" style=""margin-left:0px;margin-bottom:5px;height:42px;"">
            <ol class=""breadcrumb col-sm-10 hidden-xs"" style=""background-color:white;margin-bottom:0px;"">
                <li style=""font-size:18px;"">Настройки</li>
                <li class=""active"" style=""font-size:18px;"">Пользователи</li>
            </ol>
        </div>
    </div>

    <table class=""filters"">
        <tbody>
            <tr>
                <th>Роль</th>
            </tr>
            <tr>
                <td><multi-select v-bind:items=""roles"" v-bind:id=""'ID'"" v-model=""filterRoles""></multi-select></td>
            </tr>
        </tbody>
    </table>

    <div class=""form-horizontal"">
        <div class=""btn-group"">
            <button type=""button"" class=""btn btn-default"" v-on:click=""addItem"">
                <span class=""glyphicon glyphicon-plus""></span> Добавить
            </button>
        ");
            // The grid shows filteredItems rather than items, so the role filter changes what is
            // listed without changing the data. Paging is off, so every matching user appears at
            // once. Its edit and remove events go to editItem and removeItem.
            WriteLiteral(@"</div>
    </div>

    <grid v-bind:id=""'ID'"" v-bind:columns=""columns"" v-bind:data=""filteredItems"" v-bind:actions=""actions"" v-bind:paging=""false"" v-on:edit=""editItem"" v-on:remove=""removeItem""></grid>

    <div class=""modal fade"" id=""edit-item-dialog"" tabindex=""-1"" role=""dialog"">
        <div class=""modal-dialog"" role=""document"">
            <div class=""modal-content"">
                <div class=""modal-header"">
                    <button type=""button"" class=""close"" data-dismiss=""modal"">&times;</button>
                    <h4 class=""modal-title"">Пользователь</h4>
                </div>
                <div class=""modal-body"">
                    <div class=""form-horizontal"">
                        <div class=""form-group"">
                            <label for=""Family"" class=""control-label col-sm-4"">Фамилия</label>
                            <div class=""col-sm-8"">
                                <input type=""text"" class=""form-control"" tabindex=""1"" id=""Family"" v-model=""item.Family"" />
     ");
            // The tabindex values run 1 to 8 across the dialog fields so keyboard focus follows
            // the visual order.
            WriteLiteral(@"                       </div>
                        </div>
                        <div class=""form-group"">
                            <label for=""Name"" class=""control-label col-sm-4"">Имя</label>
                            <div class=""col-sm-8"">
                                <input type=""text"" class=""form-control"" tabindex=""2"" id=""Name"" v-model=""item.Name"" />
                            </div>
                        </div>
                        <div class=""form-group"">
                            <label for=""Phone"" class=""control-label col-sm-4"">Телефон</label>
                            <div class=""col-sm-8"">
                                <input type=""text"" class=""form-control"" tabindex=""3"" id=""Phone"" v-model=""item.Phone"" />
                            </div>
                        </div>
                        <div class=""form-group"">
                            <label for=""Login"" class=""control-label col-sm-4"">Логин</label>
                            <div class=""col-sm-8"">
 ");
            // The "required" markers use the same conditions as invalidItem, so the Save button is
            // disabled exactly while a marker is visible. Role uses v-model.number so RoleID stays
            // a number. filteredItems and subjectRequired compare with indexOf, which is strict,
            // so a string "3" would not match the number 3.
            WriteLiteral(@"                               <input type=""text"" class=""form-control"" tabindex=""4"" id=""Login"" v-model=""item.Login"" />
                                <span v-if=""!item.Login"" class=""field-validation-error text-danger"">* обязательное поле</span>
                            </div>
                        </div>
                        <div class=""form-group"">
                            <label for=""Email"" class=""control-label col-sm-4"">Почта</label>
                            <div class=""col-sm-8"">
                                <input type=""text"" class=""form-control"" tabindex=""5"" id=""Email"" v-model=""item.Email"" />
                            </div>
                        </div>
                        <div class=""form-group"">
                            <label class=""control-label col-sm-4"">Роль</label>
                            <div class=""col-sm-8 div-std"">
                                <single-select v-bind:items=""roles"" v-bind:id=""'ID'"" tabindex=""6"" v-model.number=""item.RoleID""></singl");
            // The password block appears only when item.ID is falsy, that is for a user not yet
            // saved. When editing, the password is neither shown nor checked. The 5-character
            // minimum here matches the length check in invalidItem.
            WriteLiteral(@"e-select>
                                <span v-if=""!item.RoleID"" class=""field-validation-error text-danger"">* обязательное поле</span>
                            </div>
                        </div>
                        <div class=""form-group"" v-if=""!item.ID"">
                            <label for=""Password"" class=""control-label col-sm-4"">Пароль</label>
                            <div class=""col-sm-8"">
                                <input type=""password"" class=""form-control"" tabindex=""7"" id=""Password"" v-model=""item.Password"" />
                                <span v-if=""!item.Password"" class=""field-validation-error text-danger"">* обязательное поле</span>
                                <span v-if=""item.Password && item.Password.length < 5"" class=""field-validation-error text-danger"">* пароль должен содержать хотя бы 5 символов</span>
                            </div>
                        </div>
                        <div class=""form-group"">
                            <label cla");
            // SubjectId is also bound with .number, for the same indexOf reason as RoleID. Its
            // marker depends on the chosen role, through subjectRequired.
            WriteLiteral(@"ss=""control-label col-sm-4"">Субъект</label>
                            <div class=""col-sm-8 div-std"">
                                <single-select v-bind:items=""subjects"" v-bind:id=""'ID'"" tabindex=""8"" v-model.number=""item.SubjectId""></single-select>
                                <span v-if=""subjectRequired()"" class=""field-validation-error text-danger"">* обязательное поле</span>
                            </div>
                        </div>
                    </div>
                </div>
                <div class=""modal-footer"">
                    <button type=""button"" class=""btn btn-default"" data-dismiss=""modal"">Отмена</button>
                    <button type=""button"" class=""btn btn-primary"" v-bind:disabled=""invalidItem"" v-on:click=""saveItem"">Сохранить</button>
                </div>
            </div>
        </div>
    </div>

    <div class=""modal fade"" id=""error-dialog"" tabindex=""-1"" role=""dialog"">
        <div class=""modal-dialog"" role=""document"">
            <div class=""mo");
            // The error dialog shows whatever string is in errorMessage. The remove-dialog emits
            // confirm, which is routed to confirmRemove.
            WriteLiteral(@"dal-content"">
                <div class=""modal-header"">
                    <button type=""button"" class=""close"" data-dismiss=""modal"">&times;</button>
                    <h4 class=""modal-title"">Ошибка</h4>
                </div>
                <div class=""modal-body"">{{ errorMessage }}</div>
                <div class=""modal-footer"">
                    <button type=""button"" class=""btn btn-default"" data-dismiss=""modal"">Закрыть</button>
                </div>
            </div>
        </div>
    </div>

    <remove-dialog v-on:confirm=""confirmRemove""></remove-dialog>
</div>

");
            // Awaited so the partial's output lands after the page markup and before anything
            // written next.
            await Html.RenderPartialAsync("_VueGrid");
            WriteLiteral("\r\n");
            // The callback is stored rather than run here. Its script text is emitted wherever the
            // layout renders the "scripts" section.
            DefineSection("scripts", async() => {
                WriteLiteral(@"
    <script type=""text/javascript"">
        var vm = new Vue({
            mixins: [ReferenceMixin],
            data: {
                columns: [
                    { title: ""ID"", name: ""ID"" },
                    { title: ""Фамилия"", name: ""Family"" },
                    { title: ""Имя"", name: ""Name"" },
                    { title: ""Телефон"", name: ""Phone"" },
                    { title: ""Логин"", name: ""Login"" },
                    { title: ""Почта"", name: ""Email"" },
                    { title: ""Роль"", name: ""Role"" },
                ],
                items: ");
#line 105 "/Views/Account/Users.cshtml"
                  // Html.Raw keeps the serialized JSON from being HTML-encoded, so it reads as a
                  // JavaScript array or object literal. Encoded quotes would make the script fail
                  // to parse.
                  Write(Html.Raw(Json.Serialize(ViewBag.ListMRoadUser)));

#line default
#line hidden
                WriteLiteral(@",
                url: """);
#line 106 "/Views/Account/Users.cshtml"
                 // With no arguments, Url.Action() builds the URL of the action serving this
                 // request. The result is placed inside a JavaScript string literal.
                 Write(Url.Action());

#line default
#line hidden
                // item starts as an empty object, so bindings such as item.Login and item.ID read
                // as undefined instead of throwing before a user is chosen.
                WriteLiteral("\",\r\n                item: {},\r\n                roles: ");
#line 108 "/Views/Account/Users.cshtml"
                  // The same roles array feeds both the filter multi-select and the dialog's
                  // single-select, keyed by 'ID'.
                  Write(Html.Raw(Json.Serialize(ViewBag.RoleList)));

#line default
#line hidden
                WriteLiteral(@",
                errorMessage: null,
                filterRoles: [],
                subjects: ");
#line 110 "/Views/Account/Users.cshtml"
                     Write(Html.Raw(Json.Serialize(ViewBag.SubjectList)));

#line default
#line hidden
                WriteLiteral(@",
                rolesWithRequiredSubject: ");
#line 111 "/Views/Account/Users.cshtml"
                                     // A list of role IDs for which a subject must be chosen.
                                     // subjectRequired checks against it.
                                     Write(Html.Raw(Json.Serialize(ViewBag.RolesWithRequiredSubject)));

#line default
#line hidden
                // invalidItem example: a new user with Login "ivan", RoleID 2 and Password "abc"
                // is invalid, because 3 is less than 5. The same values with ID 7 are valid, since
                // the password is skipped for saved users. filteredItems example: with filterRoles
                // [1,3], only users whose RoleID is 1 or 3 are kept. With an empty filter the
                // items array itself is returned.
                WriteLiteral(@",
            },
            computed: {
                invalidItem: function () {
                    return !this.item.Login || !this.item.RoleID || (!this.item.ID && (!this.item.Password || this.item.Password.length < 5)) || this.subjectRequired();
                },
                filteredItems: function () {
                    var items;
                    if (this.filterRoles.length) {
                        items = [];
                        for (var i = 0; i < this.items.length; i++) {
                            var item = this.items[i];
                            if (this.filterRoles.indexOf(item.RoleID) < 0) {
                                continue;
                            }
                            items.push(item);
                        }
                    } else {
                        items = this.items;
                    }
                    return items;
                },
            },
            methods: {
                subjectRequired: f");
                // Example: with rolesWithRequiredSubject [4], RoleID 4 and SubjectId null, the
                // result is true, so the marker shows and Save is disabled. A SubjectId of 0 also
                // counts as missing, because the test is falsiness.
                WriteLiteral(@"unction () {
                    return this.rolesWithRequiredSubject.indexOf(this.item.RoleID) >= 0 && !this.item.SubjectId;
                },
            }
        });
    </script>
");
            }
            );
        }
        #pragma warning restore 1998
        /// <summary>
        /// Properties marked RazorInject are assigned by the MVC page activator before ExecuteAsync
        /// runs, which is why their setters can stay private.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; }
        /// <summary>
        /// Provides the Url.Action call that fills the Vue url field.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IUrlHelper Url { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IViewComponentHelper Component { get; private set; }
        /// <summary>
        /// Serializes the ViewBag values that are written into the script.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IJsonHelper Json { get; private set; }
        /// <summary>
        /// Used for Html.Raw around each serialized value and for rendering the "_VueGrid" partial.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IHtmlHelper<dynamic> Html { get; private set; }
    }
}
#pragma warning restore 1591
