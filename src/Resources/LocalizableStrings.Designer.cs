namespace Launcher.Core.Resources {
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class LocalizableStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LocalizableStrings() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Launcher.Core.Resources.LocalizableStrings", typeof(LocalizableStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vous pouvez appuyer sur les paramètres d&apos;affichages afin d&apos;avoir accès aux détails de l&apos;application..
        /// </summary>
        public static string Aide_Appuyer {
            get {
                return ResourceManager.GetString("Aide_Appuyer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Touchez une catégorie afin de l&apos;afficher, ou touchez deux fois afin de la modifier..
        /// </summary>
        public static string Aide_AppuyerCategorie {
            get {
                return ResourceManager.GetString("Aide_AppuyerCategorie", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Déplacez votre doigt latéralement pour changer de catégorie..
        /// </summary>
        public static string Aide_Deplacer {
            get {
                return ResourceManager.GetString("Aide_Deplacer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vous pouvez afficher ou modifier les catégories en appuyant sur les paramètres d&apos;affichages..
        /// </summary>
        public static string Aide_Description {
            get {
                return ResourceManager.GetString("Aide_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ces repères indiquent les catégories disponibles..
        /// </summary>
        public static string Aide_Indiquer {
            get {
                return ResourceManager.GetString("Aide_Indiquer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Touchez une application pour l&apos;afficher..
        /// </summary>
        public static string Aide_Vignette {
            get {
                return ResourceManager.GetString("Aide_Vignette", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le nombre maximal d&apos;applications valide pour votre licence est atteint.
        ///Pour en ajouter, affranchissez votre licence sur le portail Internet..
        /// </summary>
        public static string App_Add_LicenceLimit {
            get {
                return ResourceManager.GetString("App_Add_LicenceLimit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à La description est obligatoire..
        /// </summary>
        public static string AppDataVal_Descr {
            get {
                return ResourceManager.GetString("AppDataVal_Descr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le nom est obligatoire..
        /// </summary>
        public static string AppDataVal_Name {
            get {
                return ResourceManager.GetString("AppDataVal_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le chemin d&apos;accès est obligatoire..
        /// </summary>
        public static string AppDataVal_Path {
            get {
                return ResourceManager.GetString("AppDataVal_Path", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à L&apos;application est déjà enregistrée..
        /// </summary>
        public static string AppDataVal_Path2 {
            get {
                return ResourceManager.GetString("AppDataVal_Path2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le chemin d&apos;accès vers le visuel est obligatoire..
        /// </summary>
        public static string AppDataVal_Pic {
            get {
                return ResourceManager.GetString("AppDataVal_Pic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le chemin d&apos;accès vers le second visuel est obligatoire du fait de la présence des animations..
        /// </summary>
        public static string AppDataVal_Pic2 {
            get {
                return ResourceManager.GetString("AppDataVal_Pic2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ajouter.
        /// </summary>
        public static string Application_Add {
            get {
                return ResourceManager.GetString("Application_Add", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Catégorie.
        /// </summary>
        public static string Application_Categorie {
            get {
                return ResourceManager.GetString("Application_Categorie", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Chemin vers l&apos;application.
        /// </summary>
        public static string Application_CheminApp {
            get {
                return ResourceManager.GetString("Application_CheminApp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Autoriser la fermeture par bouton.
        /// </summary>
        public static string Application_Closable {
            get {
                return ResourceManager.GetString("Application_Closable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Supprimer.
        /// </summary>
        public static string Application_Delete {
            get {
                return ResourceManager.GetString("Application_Delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Description.
        /// </summary>
        public static string Application_Description {
            get {
                return ResourceManager.GetString("Application_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Visuel (1).
        /// </summary>
        public static string Application_Image1 {
            get {
                return ResourceManager.GetString("Application_Image1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Visuel (2).
        /// </summary>
        public static string Application_Image2 {
            get {
                return ResourceManager.GetString("Application_Image2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nom.
        /// </summary>
        public static string Application_Name {
            get {
                return ResourceManager.GetString("Application_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nouvelle catégorie.
        /// </summary>
        public static string Application_NewCat {
            get {
                return ResourceManager.GetString("Application_NewCat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paramètres.
        /// </summary>
        public static string Application_OmniName {
            get {
                return ResourceManager.GetString("Application_OmniName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Omni-intégrer l&apos;application.
        /// </summary>
        public static string Application_Omnitapps {
            get {
                return ResourceManager.GetString("Application_Omnitapps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Options.
        /// </summary>
        public static string Application_Options {
            get {
                return ResourceManager.GetString("Application_Options", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Visuels.
        /// </summary>
        public static string Application_Visuels {
            get {
                return ResourceManager.GetString("Application_Visuels", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Catégories.
        /// </summary>
        public static string Applications_Categories {
            get {
                return ResourceManager.GetString("Applications_Categories", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Choisir un chemin d&apos;accès de fichier exécutable (.exe) valide..
        /// </summary>
        public static string AppSave_ErrorExe {
            get {
                return ResourceManager.GetString("AppSave_ErrorExe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Veuillez remplir tous les champs..
        /// </summary>
        public static string AppSave_ErrorField {
            get {
                return ResourceManager.GetString("AppSave_ErrorField", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Choisir un chemin d&apos;accès de fichier visuel (.jpg ou .png) valide..
        /// </summary>
        public static string AppSave_ErrorPicture {
            get {
                return ResourceManager.GetString("AppSave_ErrorPicture", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à L&apos;application a été enregistrée avec succès..
        /// </summary>
        public static string AppSave_Success {
            get {
                return ResourceManager.GetString("AppSave_Success", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Annuler.
        /// </summary>
        public static string Bouton_Licence_Can {
            get {
                return ResourceManager.GetString("Bouton_Licence_Can", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Confirmer.
        /// </summary>
        public static string Bouton_Licence_Conf {
            get {
                return ResourceManager.GetString("Bouton_Licence_Conf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Demander&#xD;&#xA;Licence Omni.
        /// </summary>
        public static string Bouton_Licence_Dem {
            get {
                return ResourceManager.GetString("Bouton_Licence_Dem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Sauvegarder.
        /// </summary>
        public static string Bouton_Licence_Save {
            get {
                return ResourceManager.GetString("Bouton_Licence_Save", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Se désabonner.
        /// </summary>
        public static string Bouton_Licence_Unsub {
            get {
                return ResourceManager.GetString("Bouton_Licence_Unsub", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Modifier&#xD;&#xA;Relation Omni.
        /// </summary>
        public static string Bouton_Licence_Val {
            get {
                return ResourceManager.GetString("Bouton_Licence_Val", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Parcourir.
        /// </summary>
        public static string Bouton_Parcourir {
            get {
                return ResourceManager.GetString("Bouton_Parcourir", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Sauvegarder.
        /// </summary>
        public static string Bouton_Sauvegarder {
            get {
                return ResourceManager.GetString("Bouton_Sauvegarder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Valider.
        /// </summary>
        public static string Bouton_Valider {
            get {
                return ResourceManager.GetString("Bouton_Valider", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le nombre maximal de catégories valide pour votre licence omni est atteint.
        ///Pour en ajouter, affranchissez votre licence sur le portail Internet..
        /// </summary>
        public static string Cat_Add_LicenceLimit {
            get {
                return ResourceManager.GetString("Cat_Add_LicenceLimit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le nom est obligatoire..
        /// </summary>
        public static string CatDataVal_Name {
            get {
                return ResourceManager.GetString("CatDataVal_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ajouter une catégorie.
        /// </summary>
        public static string Category_Add {
            get {
                return ResourceManager.GetString("Category_Add", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Supprimer.
        /// </summary>
        public static string Category_Delete {
            get {
                return ResourceManager.GetString("Category_Delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Une erreur est survenue lors de la sauvegarde de la catégorie..
        /// </summary>
        public static string CatSave_Error {
            get {
                return ResourceManager.GetString("CatSave_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à À propos.
        /// </summary>
        public static string Compte_About {
            get {
                return ResourceManager.GetString("Compte_About", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pour toute information supplémentaire.
        /// </summary>
        public static string Compte_About_Contact {
            get {
                return ResourceManager.GetString("Compte_About_Contact", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Licences et logiciels.
        /// </summary>
        public static string Compte_Licence {
            get {
                return ResourceManager.GetString("Compte_Licence", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à français.
        /// </summary>
        public static string Default_language {
            get {
                return ResourceManager.GetString("Default_language", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Applications Omnitapps.
        /// </summary>
        public static string Interface_Background_Watermark {
            get {
                return ResourceManager.GetString("Interface_Background_Watermark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Chemin d&apos;accès du fond d&apos;écran.
        /// </summary>
        public static string Interface_CheminBackground {
            get {
                return ResourceManager.GetString("Interface_CheminBackground", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Chemin d&apos;accès du logo.
        /// </summary>
        public static string Interface_CheminLogo {
            get {
                return ResourceManager.GetString("Interface_CheminLogo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Confirmer le mot de passe.
        /// </summary>
        public static string Interface_ConfPass {
            get {
                return ResourceManager.GetString("Interface_ConfPass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Application par défaut.
        /// </summary>
        public static string Interface_DefaultApp {
            get {
                return ResourceManager.GetString("Interface_DefaultApp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Application par défaut en veille :.
        /// </summary>
        public static string Interface_DefaultAppIdle {
            get {
                return ResourceManager.GetString("Interface_DefaultAppIdle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fond d&apos;écran.
        /// </summary>
        public static string Interface_Fond {
            get {
                return ResourceManager.GetString("Interface_Fond", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Temps de veille :.
        /// </summary>
        public static string Interface_Idle {
            get {
                return ResourceManager.GetString("Interface_Idle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Planche Omnitapps.
        /// </summary>
        public static string Interface_Logo {
            get {
                return ResourceManager.GetString("Interface_Logo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Applications pour omni-gestion de la salle.
        /// </summary>
        public static string Interface_Logo_Watermark {
            get {
                return ResourceManager.GetString("Interface_Logo_Watermark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nouveau mot de passe.
        /// </summary>
        public static string Interface_NewPass {
            get {
                return ResourceManager.GetString("Interface_NewPass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ancien mot de passe.
        /// </summary>
        public static string Interface_OldPass {
            get {
                return ResourceManager.GetString("Interface_OldPass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Touchez une langue afin de l&apos;afficher ou la modifier..
        /// </summary>
        public static string language_Tips1 {
            get {
                return ResourceManager.GetString("language_Tips1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Afficher la planche Omnitapps.
        /// </summary>
        public static string Launcher_Planche {
            get {
                return ResourceManager.GetString("Launcher_Planche", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Omnitapps, actif..
        /// </summary>
        public static string Licence_Actif {
            get {
                return ResourceManager.GetString("Licence_Actif", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Omnitapps, actif (mode hors-ligne)..
        /// </summary>
        public static string Licence_ActifOffLine {
            get {
                return ResourceManager.GetString("Licence_ActifOffLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vérifier la licence.
        /// </summary>
        public static string Licence_Check {
            get {
                return ResourceManager.GetString("Licence_Check", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Omnitapps, démonstration..
        /// </summary>
        public static string Licence_Demo {
            get {
                return ResourceManager.GetString("Licence_Demo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à La licence est actif.
        ///Rendez-vous sur le site pour plus d&apos;informations..
        /// </summary>
        public static string Licence_Error1 {
            get {
                return ResourceManager.GetString("Licence_Error1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Cette licence est déjà utilisée ailleurs.
        ///Une licence ne peut être utilisée qu&apos;à une seul endroit à la fois..
        /// </summary>
        public static string Licence_ErrorAlreadyUse {
            get {
                return ResourceManager.GetString("Licence_ErrorAlreadyUse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Une erreur est survenue le mise à jour de l&apos;application..
        /// </summary>
        public static string Licence_ErrorApp {
            get {
                return ResourceManager.GetString("Licence_ErrorApp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur d&apos;écriture.
        ///Vérifier les droits de l&apos;utilisateur..
        /// </summary>
        public static string Licence_ErrorEcriture {
            get {
                return ResourceManager.GetString("Licence_ErrorEcriture", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Licence non valide.
        /// </summary>
        public static string Licence_ErrorInvalide {
            get {
                return ResourceManager.GetString("Licence_ErrorInvalide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Connectez vous sur le site pour valider cette licence..
        /// </summary>
        public static string Licence_ErrorLogToWebsite {
            get {
                return ResourceManager.GetString("Licence_ErrorLogToWebsite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Une erreur est survenue lors de la suppression de l&apos;application..
        /// </summary>
        public static string Licence_ErrorSuppr {
            get {
                return ResourceManager.GetString("Licence_ErrorSuppr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Omnitapps, activation en attente..
        /// </summary>
        public static string Licence_Inactif {
            get {
                return ResourceManager.GetString("Licence_Inactif", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le serveur distant ne peut pas être joint.
        ///Veuillez vérifier que la machine soit bien connecté à Internet..
        /// </summary>
        public static string Licence_ServerIssue {
            get {
                return ResourceManager.GetString("Licence_ServerIssue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Configurer.
        /// </summary>
        public static string Menu_Configurer {
            get {
                return ResourceManager.GetString("Menu_Configurer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Eteindre l&apos;ordinateur.
        /// </summary>
        public static string Menu_Eteindre {
            get {
                return ResourceManager.GetString("Menu_Eteindre", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Quitter l&apos;application.
        /// </summary>
        public static string Menu_Quitter {
            get {
                return ResourceManager.GetString("Menu_Quitter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Redémarrer l&apos;ordinateur.
        /// </summary>
        public static string Menu_Redemarrer {
            get {
                return ResourceManager.GetString("Menu_Redemarrer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Application.
        /// </summary>
        public static string MessageBox_Application {
            get {
                return ResourceManager.GetString("MessageBox_Application", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Annuler.
        /// </summary>
        public static string MessageBox_Cancel {
            get {
                return ResourceManager.GetString("MessageBox_Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Catégorie.
        /// </summary>
        public static string MessageBox_Categorie {
            get {
                return ResourceManager.GetString("MessageBox_Categorie", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fermer.
        /// </summary>
        public static string MessageBox_Close {
            get {
                return ResourceManager.GetString("MessageBox_Close", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Détails.
        /// </summary>
        public static string MessageBox_Detail {
            get {
                return ResourceManager.GetString("MessageBox_Detail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Non.
        /// </summary>
        public static string MessageBox_No {
            get {
                return ResourceManager.GetString("MessageBox_No", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ok.
        /// </summary>
        public static string MessageBox_Ok {
            get {
                return ResourceManager.GetString("MessageBox_Ok", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Confirmation.
        /// </summary>
        public static string MessageBox_Title {
            get {
                return ResourceManager.GetString("MessageBox_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Oui.
        /// </summary>
        public static string MessageBox_Yes {
            get {
                return ResourceManager.GetString("MessageBox_Yes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nouvelle catégorie.
        /// </summary>
        public static string NewCat_Name {
            get {
                return ResourceManager.GetString("NewCat_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Mot de passe.
        /// </summary>
        public static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à L&apos;ancien mot de passe est obligatoire..
        /// </summary>
        public static string PwdDataVal_ConfPass {
            get {
                return ResourceManager.GetString("PwdDataVal_ConfPass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Les nouveaux mots de passe ne correspondent pas..
        /// </summary>
        public static string PwdDataVal_ConfPass2 {
            get {
                return ResourceManager.GetString("PwdDataVal_ConfPass2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le nouveau mot de passe est obligatoire..
        /// </summary>
        public static string PwdDataVal_NewPass {
            get {
                return ResourceManager.GetString("PwdDataVal_NewPass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à La confirmation du nouveau mot de passe est obligatoire..
        /// </summary>
        public static string PwdDataVal_OldPass {
            get {
                return ResourceManager.GetString("PwdDataVal_OldPass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Les mots de passe ne correspondent pas. Le mot de passe n&apos;a pas été changé..
        /// </summary>
        public static string Save_ErrorConfPass {
            get {
                return ResourceManager.GetString("Save_ErrorConfPass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Veuillez remplir tous les champs..
        /// </summary>
        public static string Save_ErrorField {
            get {
                return ResourceManager.GetString("Save_ErrorField", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ancien mot de passe incorrecte. Le mot de passe n&apos;a pas été changé..
        /// </summary>
        public static string Save_ErrorOldPass {
            get {
                return ResourceManager.GetString("Save_ErrorOldPass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Une erreur est survenue lors de la sauvegarde. Réessayez plus tard..
        /// </summary>
        public static string Save_ErrorOverall {
            get {
                return ResourceManager.GetString("Save_ErrorOverall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Sauvegarde réussie..
        /// </summary>
        public static string Save_Success {
            get {
                return ResourceManager.GetString("Save_Success", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Sauvegarde en cours....
        /// </summary>
        public static string Saving {
            get {
                return ResourceManager.GetString("Saving", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Aide.
        /// </summary>
        public static string Settings_Aide {
            get {
                return ResourceManager.GetString("Settings_Aide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Applications.
        /// </summary>
        public static string Settings_Applications {
            get {
                return ResourceManager.GetString("Settings_Applications", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Compte.
        /// </summary>
        public static string Settings_Compte {
            get {
                return ResourceManager.GetString("Settings_Compte", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Divers.
        /// </summary>
        public static string Settings_Divers {
            get {
                return ResourceManager.GetString("Settings_Divers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Général.
        /// </summary>
        public static string Settings_General {
            get {
                return ResourceManager.GetString("Settings_General", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Personnalisation.
        /// </summary>
        public static string Settings_Interface {
            get {
                return ResourceManager.GetString("Settings_Interface", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Langues.
        /// </summary>
        public static string Settings_language {
            get {
                return ResourceManager.GetString("Settings_language", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Sauvegarder et quitter.
        /// </summary>
        public static string Settings_SaveNQuit {
            get {
                return ResourceManager.GetString("Settings_SaveNQuit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Touchez une information afin de l&apos;afficher ou la modifier..
        /// </summary>
        public static string Settings_Tips1 {
            get {
                return ResourceManager.GetString("Settings_Tips1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Touchez la vignette pour entrer..
        /// </summary>
        public static string StartScreen_Entrer {
            get {
                return ResourceManager.GetString("StartScreen_Entrer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Omnitapps, votre interface d&apos;omni-gestion..
        /// </summary>
        public static string StartScreen_Label {
            get {
                return ResourceManager.GetString("StartScreen_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Mot de passe incorrect..
        /// </summary>
        public static string WrongPassword {
            get {
                return ResourceManager.GetString("WrongPassword", resourceCulture);
            }
        }
    }
}
