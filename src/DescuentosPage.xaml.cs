/*
 * Shows a list of discounts that is refreshed from a remote service each time the page appears.
 * Sincronizar fetches the discounts, clears the local Descuento table and saves the fetched rows.
 * FillData then always reloads the list from the local database, so after a failed fetch the list
 * shows whatever rows the database still holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElvoLor.Data;
using ElvoLor.Model;
using Xamarin.Forms;
using Acr;
using ElvoLor.Services;
using Xamarin.QREventos.Services;

namespace ElvoLor
{
    public partial class DescuentosPage : ContentPage
    {
        Database db;
        List<Descuento> Descuentos;
        public DescuentosPage()
        {
            db = new Database();
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Not awaited, so the page appears before syncing ends; the loading dialog covers the
            // wait.
            Sincronizar();
        }
        async void Sincronizar()
        {
            try
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Sincronizando...");
                Descuentos = await ServiceFactory<ElvoLorService>.get().FindDescuentos();
                // Clearing before saving leaves the table holding only the latest fetch.
                db.RemoveAll<Descuento>();
                if (Descuentos.Count > 0)
                {
                    foreach (var ev in Descuentos)
                    {
                        db.Save(ev);
                    }
                }
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
            catch(Exception ex)

            {
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                Console.WriteLine("Error, [" + ex.Message + "], erro a carregar descontos locais");


            }
            finally
            {
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                // Runs after both success and failure, so the list is always filled from local
                // storage.
                FillData();
            }
        }
        void FillData()
        {
            Descuentos = db.FindBy<Descuento>(" select * from descuentos order by id desc ");
            list.ItemsSource = null;
            list.ItemsSource = Descuentos;
        }
    }
}
